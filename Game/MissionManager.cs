/*
 * Decides which of the 100 missions are complete and keeps two persisted lists of cleared mission
 * indices. CheckMissionComplete(int) tests one mission against counters from StatisticsManager and
 * DataManager. CheckMissionComplete() runs that test for every index, appends newly met missions
 * to both lists, lights the new-clear icon and saves both lists with ES2 under separate tags of
 * one file. One list grows with every mission ever found complete. The other holds only missions
 * not yet acknowledged, and ClearNewClearMission empties it. Awake loads both lists, and Instance
 * finds or creates the single component, so the lists exist before any public call.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour {
    /// <summary>
    /// Base file name that MakeFileTag combines with a tag, so both lists are stored in this one
    /// file under different keys.
    /// </summary>
    private const string MYFILE_NAME = "mission.ei";
    /// <summary>
    /// Bounds every mission loop. missionPoint has 100 entries and the switch in
    /// CheckMissionComplete(int) covers cases 0 to 99, so all three must change together.
    /// </summary>
    private const int MAX_MISSION_COUNT = 100;
    /// <summary>
    /// Cached by the Instance getter once it has been found or created.
    /// </summary>
    private static MissionManager _instance;
    /// <summary>
    /// Every mission index ever seen complete. The shown code only adds to it, and the Contains
    /// check keeps each index in it once.
    /// </summary>
    private List<int> missionClearList;
    /// <summary>
    /// Indices cleared since the last ClearNewClearMission call, persisted under "new_clear_list".
    /// Whether it is empty decides whether the new-clear icon is shown.
    /// </summary>
    private List<int> currentMissionClearList;
    /// <summary>
    /// Stays null until SetMissionNewIcon is called, which is why CheckMissionComplete() checks it
    /// before use.
    /// </summary>
    private GameObject newIcon;

    /// <summary>
    /// Point weight per mission, indexed by mission number. GetMissionPoint multiplies each weight
    /// by 10, so mission 19 (weight 2) is worth 20 points.
    /// </summary>
    public int[] missionPoint = {
        1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
        1, 1, 1, 1, 1, 1, 1, 1, 1, 2,
        1, 1, 1, 2, 1, 1, 1, 1, 2, 1,
        1, 3, 2, 1, 2, 1, 1, 2, 1, 2,
        2, 2, 3, 3, 1, 1, 3, 1, 2, 2,
        1, 3, 3, 1, 2, 1, 2, 2, 2, 3,
        4, 3, 4, 1, 1, 1, 1, 2, 2, 3,
        3, 4, 5, 5, 5, 3, 1, 5, 2, 3,
        4, 1, 5, 3, 4, 6, 3, 5, 6, 7,
        8, 9, 7, 6, 5, 4, 4, 5, 8, 8
    };

    public string MakeFileTag(string _tag) {
        // For example, MakeFileTag("new_clear_list") gives "mission.ei?tag=new_clear_list".
        return string.Format("{0}?tag={1}", MYFILE_NAME, _tag);
    }

    void Awake() {
        // Keeps the manager and its loaded lists alive across scene loads.
        DontDestroyOnLoad(this);
        // Loading here means both lists are non-null before any other method touches them,
        // including when Instance creates the component on demand.
        Load();
    }
    // 新クリアアイコンをセットする
    public void SetMissionNewIcon(GameObject _ob) {
        // Stored so that a later CheckMissionComplete() can switch the icon on when something new
        // clears.
        newIcon = _ob;
        // Only switches the icon on. When nothing is new, the icon is left in whatever state the
        // caller gave it.
        if (IsNewClearMission()) {
            newIcon.SetActive(true);
        }
    }

    private void Load() {
        // A missing key falls back to an empty list, so a first run starts with nothing cleared
        // and nothing new.
        if (ES2.Exists(MakeFileTag("mission_clear_list"))) {
            missionClearList = ES2.LoadList<int>(MakeFileTag("mission_clear_list"));
        } else {
            missionClearList = new List<int>();
        }
        if (ES2.Exists(MakeFileTag("new_clear_list"))) {
            currentMissionClearList = ES2.LoadList<int>(MakeFileTag("new_clear_list"));
        } else {
            currentMissionClearList = new List<int>();
        }
    }

    /// <summary>
    /// Re-evaluates every condition live rather than reading missionClearList, so the total follows
    /// the current statistics. If only missions 0 and 19 pass, the result is (1 + 2) × 10 = 30.
    /// </summary>
    public int GetMissionPoint() {
        int totalPoint = 0;
        for (int i = 0; i < MAX_MISSION_COUNT; ++i) {
            if (CheckMissionComplete(i) == true) {
                totalPoint += missionPoint[i] * 10;
            }
        }

        return totalPoint;
    }

    public List<int> GetMissionClearList() {
        // Returns the stored list itself, so changes made by a caller end up in what
        // CheckMissionComplete() saves next.
        return missionClearList;
    }

    /// <summary>
    /// Full scan that records newly met missions. It should be called after statistics change so
    /// that new clears are captured and persisted.
    /// </summary>
    public void CheckMissionComplete() {
        int totalPoint = 0;
        for (int i = 0; i < MAX_MISSION_COUNT; ++i) {
            if (CheckMissionComplete(i) == true) {
                totalPoint += missionPoint[i] * 10;
                // A mission already in the all-time list is skipped. Once a new clear has been
                // acknowledged, it is never reported as new again, even though its condition still
                // holds.
                if (missionClearList.Contains(i) == false) {
                    missionClearList.Add(i);
                    currentMissionClearList.Add(i);
                    if (newIcon != null) {
                        newIcon.SetActive(true);
                    }
                }
            }
        }
        // Both lists are written on every call, even when nothing changed during the scan.
        ES2.Save(missionClearList, MakeFileTag("mission_clear_list"));
        ES2.Save(currentMissionClearList, MakeFileTag("new_clear_list"));
    }

    public bool IsNewClearMission(int missionIndex) {
        // Per-mission check, for example to mark an individual entry in a mission list as newly
        // cleared.
        return currentMissionClearList.Contains(missionIndex);
    }

    public bool IsNewClearMission() {
        // True while at least one cleared mission is still unacknowledged. SetMissionNewIcon uses
        // this.
        return currentMissionClearList.Count > 0;
    }

    public void ClearNewClearMission() {
        // Only the new list is emptied and saved. missionClearList keeps every entry, so the same
        // missions will not come back as new.
        currentMissionClearList.Clear();
        ES2.Save(currentMissionClearList, MakeFileTag("new_clear_list"));
    }

    // ミッションチェック
    public bool CheckMissionComplete(int index) {
        // Each case compares one counter or collection state with a fixed threshold, and the
        // result depends only on the current values in StatisticsManager and DataManager.
        switch (index) {
            case 0:
                return CheckEiCountMission(EiObject.EI_INDEX.HAJIMETENOHIMONO, 50);
            case 1:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.HAJIMETE_EI);
            case 2:
                return DataManager.Instance.IsItemBuyComplete(BoatItem.BOAT_ITEM.STAGE_0);
            case 3:
                if (StatisticsManager.Instance.GetTotalPlayCount() >= 30) {
                    return true;
                }
                return false;
            case 4:
                return CheckEiCountMission(EiObject.EI_INDEX.HAJIMETENOEI, 30);
            case 5:
                if (StatisticsManager.Instance.GetDropEiCount() >= 30) {
                    return true;
                }
                return false;
            case 6:
                // Counts the entries in the collected list, so mission 6 passes once it holds 15
                // or more.
                if (DataManager.Instance.GetTotalCollectEiList().Count >= 15) {
                    return true;
                }
                return false;
            case 7:
                // Uses a strict comparison, so this rain mission needs at least 11 rain plays. The
                // later rain mission at 30 uses >=.
                if (StatisticsManager.Instance.GetWeatherPlayCount(WeatherManager.WEATHER.WEATHER_RAIN) > 10) {
                    return true;
                }
                return false;
            case 8:
                if (StatisticsManager.Instance.GetMaxCountinuePlayDayCount() >= 2) {
                    return true;
                }
                return false;
            case 9:
                return CheckEiCountMission(EiObject.EI_INDEX.HIMONOEI, 100);
            case 10:
                return CheckEiCountMission(EiObject.EI_INDEX.MUSIKUI, 50);
            case 11:
                return CheckEiCountMission(EiObject.EI_INDEX.KOKUSARI, 50);
            case 12:
                // The stored level is compared plus one. When GetLevel() returns 4, 4 + 1 = 5
                // meets this threshold of 5.
                if (DataManager.Instance.GetLevel() + 1 >= 5) {
                    return true;
                }
                return false;
            case 13:
                return CheckEiCountMission(EiObject.EI_INDEX.BASEEI, 50);
            case 14:
                if (StatisticsManager.Instance.GetMaxCountinuePlayDayCount() >= 4) {
                    return true;
                }
                return false;
            case 15:
                if (StatisticsManager.Instance.GetTotalPlayCount() >= 50) {
                    return true;
                }
                return false;
            case 16:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.BASE_EI);
            case 17:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.MIZUTAMA);
            case 18:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.MIMI);
            case 19:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.FUKURO);
            case 20:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.BAD_EI);
            case 21:
                return DataManager.Instance.IsItemBuyComplete(BoatItem.BOAT_ITEM.STAGE_1);
            case 22:
                if (StatisticsManager.Instance.GetKillFlyObjectCount() >= 30) {
                    return true;
                }
                return false;
            case 23:
                if (DataManager.Instance.GetTotalCollectEiList().Count >= 30) {
                    return true;
                }
                return false;
            case 24:
                if (StatisticsManager.Instance.GetUraFishingCount() >= 10) {
                    return true;
                }
                return false;
            case 25:
                // Compares the accumulated coin total, so 3000 coins or more passes.
                if (DataManager.Instance.GetAccumulateCoin() >= 3000) {
                    return true;
                }
                return false;
            case 26:
                if (DataManager.Instance.GetLevel() + 1 >= 10) {
                    return true;
                }
                return false;
            case 27:
                return CheckEiCountMission(EiObject.EI_INDEX.SABITANOKO, 100);
            case 28:
                if (StatisticsManager.Instance.GetMaxCountinuePlayDayCount() >= 10) {
                    return true;
                }
                return false;
            case 29:
                if (StatisticsManager.Instance.GetTotalPlayCount() >= 100) {
                    return true;
                }
                return false;
            case 30:
                if (StatisticsManager.Instance.GetDropEiCount() >= 100) {
                    return true;
                }
                return false;
            case 31:
                if (DataManager.Instance.GetTotalCollectEiList().Count >= 50) {
                    return true;
                }
                return false;
            case 32:
                if (StatisticsManager.Instance.GetMaxCountinuePlayDayCount() >= 20) {
                    return true;
                }
                return false;
            case 33:
                if (StatisticsManager.Instance.GetUraFishingCount() >= 30) {
                    return true;
                }
                return false;
            case 34:
                return DataManager.Instance.IsItemBuyComplete(BoatItem.BOAT_ITEM.STAGE_2);
            case 35:
                if (StatisticsManager.Instance.GetKillFlyObjectCount() >= 50) {
                    return true;
                }
                return false;
            case 36:
                if (StatisticsManager.Instance.GetWeatherPlayCount(WeatherManager.WEATHER.WEATHER_RAIN) >= 30) {
                    return true;
                }
                return false;
            case 37:
                if (StatisticsManager.Instance.GetWeatherPlayCount(WeatherManager.WEATHER.WEATHER_THUNDER) >= 10) {
                    return true;
                }
                return false;
            case 38:
                if (DataManager.Instance.GetLevel() + 1 >= 15) {
                    return true;
                }
                return false;
            case 39:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.NOKOGIRI);
            case 40:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.BIRIBIRI);
            case 41:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.SEKAINOTSUNO);
            case 42:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.KUSUTAMA);
            case 43:
                if (StatisticsManager.Instance.GetUraFishingCount() >= 100) {
                    return true;
                }
                return false;
            case 44:
                if (StatisticsManager.Instance.GetTotalPlayCount() >= 200) {
                    return true;
                }
                return false;
            case 45:
                if (DataManager.Instance.GetAccumulateCoin() >= 5000) {
                    return true;
                }
                return false;
            case 46:
                if (StatisticsManager.Instance.GetMaxCountinuePlayDayCount() >= 30) {
                    return true;
                }
                return false;
            case 47:
                if (DataManager.Instance.GetLevel() + 1 >= 20) {
                    return true;
                }
                return false;
            case 48:
                if (StatisticsManager.Instance.GetKillFlyObjectCount() >= 100) {
                    return true;
                }
                return false;
            case 49:
                if (StatisticsManager.Instance.GetTotalPlayCount() >= 300) {
                    return true;
                }
                return false;
            case 50:
                return CheckEiCountMission(EiObject.EI_INDEX.KASUBEHIMONO, 50);
            case 51:
                return CheckEiCountMission(EiObject.EI_INDEX.KABUTOGANI, 15);
            case 52:
                // Passes after a single counted social action, that is, a count of 1 or more.
                return StatisticsManager.Instance.GetSocialCount() > 0;
            case 53:
                if (DataManager.Instance.GetLevel() + 1 >= 25) {
                    return true;
                }
                return false;
            case 54:
                return CheckEiCountMission(EiObject.EI_INDEX.SIBIREGAWAKI, 300);
            case 55:
                if (DataManager.Instance.GetAccumulateCoin() >= 15000) {
                    return true;
                }
                return false;
            case 56:
                return DataManager.Instance.IsItemBuyComplete(BoatItem.BOAT_ITEM.STAGE_3);
            case 57:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.KASUBE);
            case 58:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.TOBI);
            case 59:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.SAKATA);
            case 60:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.AMI);
            case 61:
                if (StatisticsManager.Instance.GetDropEiCount() >= 300) {
                    return true;
                }
                return false;
            case 62:
                if (DataManager.Instance.GetTotalCollectEiList().Count >= 70) {
                    return true;
                }
                return false;
            case 63:
                if (DataManager.Instance.GetLevel() + 1 >= 30) {
                    return true;
                }
                return false;
            case 64:
                if (DataManager.Instance.GetAccumulateCoin() >= 30000) {
                    return true;
                }
                return false;
            case 65:
                return CheckEiCountMission(EiObject.EI_INDEX.KASUBEI, 50);
            case 66:
                return CheckEiCountMission(EiObject.EI_INDEX.TOBINOHIMONO, 100);
            case 67:
                return CheckEiCountMission(EiObject.EI_INDEX.KAWAITATOBI, 100);
            case 68:
                return CheckEiCountMission(EiObject.EI_INDEX.HIMONOSAKATA, 300);
            case 69:
                return CheckEiCountMission(EiObject.EI_INDEX.DRYSAKATA, 200);
            case 70:
                if (StatisticsManager.Instance.GetTotalPlayCount() >= 500) {
                    return true;
                }
                return false;
            case 71:
                if (StatisticsManager.Instance.GetTotalPlayCount() >= 750) {
                    return true;
                }
                return false;
            case 72:
                if (StatisticsManager.Instance.GetTotalPlayCount() >= 1000) {
                    return true;
                }
                return false;
            case 73:
                if (DataManager.Instance.GetAccumulateCoin() >= 100000) {
                    return true;
                }
                return false;
            case 74:
                return CheckEiCountMission(EiObject.EI_INDEX.KONOKO_ADD, 1500);
            case 75:
                return CheckEiCountMission(EiObject.EI_INDEX.IWASI, 10);
            case 76:
                if (DataManager.Instance.GetLevel() + 1 >= 40) {
                    return true;
                }
                return false;
            case 77:
                return StatisticsManager.Instance.GetSocialCount() >= 5;
            case 78:
                return CheckEiCountMission(EiObject.EI_INDEX.GANSOUDARUMA, 100);
            case 79:
                return CheckEiCountMission(EiObject.EI_INDEX.MONODONGARI, 100);
            case 80:
                return CheckEiCountMission(EiObject.EI_INDEX.HOSIMANTAREI, 200);
            case 81:
                if (DataManager.Instance.GetLevel() + 1 >= 50) {
                    return true;
                }
                return false;
            case 82:
                return StatisticsManager.Instance.GetSocialCount() >= 10;
            case 83:
                if (DataManager.Instance.GetLevel() + 1 >= 70) {
                    return true;
                }
                return false;
            case 84:
                if (DataManager.Instance.GetTotalCollectEiList().Count >= 100) {
                    return true;
                }
                return false;
            case 85:
                if (DataManager.Instance.GetAccumulateCoin() >= 150000) {
                    return true;
                }
                return false;
            case 86:
                return DataManager.Instance.IsItemBuyComplete(BoatItem.BOAT_ITEM.STAGE_4);
            case 87:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.DARUMA);
            case 88:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.DONGRARI);
            case 89:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.MANTA);
            case 90:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.SHOKUNIN);
            case 91:
                return DataManager.Instance.IsCollectTypeComplete(DataManager.COLLECT_TYPE.MINATONO_ILLUSION);
            case 92:
                if (DataManager.Instance.GetTotalCollectEiList().Count >= 125) {
                    return true;
                }
                return false;
            case 93:
                if (StatisticsManager.Instance.GetTotalPlayCount() >= 1500) {
                    return true;
                }
                return false;
            case 94:
                return CheckEiCountMission(EiObject.EI_INDEX.MANTA, 50);
            case 95:
                if (DataManager.Instance.GetLevel() + 1 >= 90) {
                    return true;
                }
                return false;
            case 96:
                return CheckEiCountMission(EiObject.EI_INDEX.YAKIEIHIRE, 15);
            case 97:
                return CheckEiCountMission(EiObject.EI_INDEX.DARUMAHIMONO, 1000);
            case 98:
                if (StatisticsManager.Instance.GetTotalPlayCount() >= 2000) {
                    return true;
                }
                return false;
            case 99:
                if (DataManager.Instance.GetLevel() + 1 >= 99) {
                    return true;
                }
                return false;
        }
        // Any index outside 0 to 99 matches no case and counts as not complete.
        return false;
    }

    /// <summary>
    /// Reads how many of one kind the statistics have counted and compares it with the threshold. A
    /// count of 49 against 50 gives false, and 50 gives true.
    /// </summary>
    private bool CheckEiCountMission(EiObject.EI_INDEX index, int completeCount) {
        int count = StatisticsManager.Instance.GetEiCount(index);
        if (count >= completeCount) {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Lazy singleton accessor. It first looks for an existing component in the scene and only
    /// creates a new GameObject when none is found. Adding the component runs Awake, so a created
    /// instance has loaded its lists before it is returned.
    /// </summary>
    public static MissionManager Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(MissionManager)) as MissionManager;
                if (_instance == null) {
                    _instance = new GameObject("MissionManager", typeof(MissionManager)).GetComponent<MissionManager>();
                }
            }
            return _instance;
        }
    }
}
