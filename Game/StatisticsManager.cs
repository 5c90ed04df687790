using UnityEngine;
using System;

/// <summary>
/// Singleton that counts plays, catches and other statistics the missions read, and persists each
/// count under its own tag; it survives scene loads so one instance keeps the counts for the whole
/// session.
/// </summary>
public class StatisticsManager : MonoBehaviour {
    private const string MYFILE_NAME = "statistics.ei";
    private static StatisticsManager _instance;

    private int totalPlayCount;
    private int totalCoinCount;
    private int maxCoinGatherCount;
    /// <summary>
    /// Catch count per kind, indexed by (int)EI_INDEX.
    /// </summary>
    private int[] eiCountArray;
    private int dropEiCount;
    private int killFlyObjectCount;
    /// <summary>
    /// Play count per weather, indexed by (int)WEATHER.
    /// </summary>
    private int[] weatherPlayCountArray;
    private int uraFishingCount;
    private int socialCount;

    /// <summary>
    /// Set by the first launch on a new local day and cleared once the daily bonus is given.
    /// </summary>
    private bool bDailyPlay;
    /// <summary>
    /// Ticks of the local date of the last launch; 0 means never launched.
    /// </summary>
    private long lastPlayDate;
    private int continuePlayDayCount;
    private int maxContinuePlayDayCount;

    /// <summary>
    /// Builds a save tag path inside the one statistics file, e.g. "total_play_count" gives
    /// "statistics.ei?tag=total_play_count".
    /// </summary>
    public string MakeFileTag(string _tag) {
        return string.Format("{0}?tag={1}", MYFILE_NAME, _tag);
    }

    void Awake() {
        DontDestroyOnLoad(this);
        // Loading here means the counts exist before any other script calls Instance.
        Load();
        CheckDailyPlay();
    }

    /// <summary>
    /// A missing tag keeps its count at 0. Saved arrays shorter than the enum (a kind added later)
    /// are padded with zeros at the end.
    /// </summary>
    private void Load() {
        totalPlayCount = LoadInt("total_play_count");
        totalCoinCount = LoadInt("total_coin_count");
        maxCoinGatherCount = LoadInt("max_coin_gather_count");
        dropEiCount = LoadInt("drop_ei_count");
        killFlyObjectCount = LoadInt("kill_fly_object_count");
        uraFishingCount = LoadInt("ura_fishing_count");
        socialCount = LoadInt("social_count");
        continuePlayDayCount = LoadInt("continue_play_day_count");
        maxContinuePlayDayCount = LoadInt("max_continue_play_day_count");

        eiCountArray = LoadIntArray("ei_count", (int)EiObject.EI_INDEX.MAX_COUNT);
        weatherPlayCountArray = LoadIntArray("weather_play_count", (int)WeatherManager.WEATHER.WEATHER_MAX);

        if (ES2.Exists(MakeFileTag("daily_play"))) {
            bDailyPlay = ES2.Load<bool>(MakeFileTag("daily_play"));
        }
        if (ES2.Exists(MakeFileTag("last_play_date"))) {
            lastPlayDate = ES2.Load<long>(MakeFileTag("last_play_date"));
        }
    }

    private int LoadInt(string _tag) {
        if (ES2.Exists(MakeFileTag(_tag))) {
            return ES2.Load<int>(MakeFileTag(_tag));
        }
        return 0;
    }

    private int[] LoadIntArray(string _tag, int _length) {
        int[] array = new int[_length];
        if (ES2.Exists(MakeFileTag(_tag))) {
            int[] saved = ES2.LoadArray<int>(MakeFileTag(_tag));
            for (int i = 0; i < saved.Length && i < _length; i++) {
                array[i] = saved[i];
            }
        }
        return array;
    }

    /// <summary>
    /// Runs once per launch. The first launch on a new local day sets the daily flag; a launch the
    /// day after the last one adds a day to the run, a later one starts the run again at 1. The
    /// longest run is kept.
    /// </summary>
    private void CheckDailyPlay() {
        DateTime today = DateTime.Now.Date;
        if (today.Ticks == lastPlayDate) {
            return;
        }

        if (today.AddDays(-1).Ticks == lastPlayDate) {
            continuePlayDayCount++;
        } else {
            continuePlayDayCount = 1;
        }

        if (continuePlayDayCount > maxContinuePlayDayCount) {
            maxContinuePlayDayCount = continuePlayDayCount;
        }

        bDailyPlay = true;
        lastPlayDate = today.Ticks;

        ES2.Save(bDailyPlay, MakeFileTag("daily_play"));
        ES2.Save(lastPlayDate, MakeFileTag("last_play_date"));
        ES2.Save(continuePlayDayCount, MakeFileTag("continue_play_day_count"));
        ES2.Save(maxContinuePlayDayCount, MakeFileTag("max_continue_play_day_count"));
    }

    public void AddTotalPlayCount() {
        totalPlayCount++;
        ES2.Save(totalPlayCount, MakeFileTag("total_play_count"));
    }

    public int GetTotalPlayCount() {
        return totalPlayCount;
    }

    public void AddTotalCoinCount(int _coin) {
        totalCoinCount += _coin;
        ES2.Save(totalCoinCount, MakeFileTag("total_coin_count"));
    }

    /// <summary>
    /// Keeps the most coins gathered in one game, read from this game's gain in DataManager.
    /// </summary>
    public void CheckMaxCoinGatherCount() {
        int currentCoin = DataManager.Instance.GetCurrentUserCoin();
        if (currentCoin > maxCoinGatherCount) {
            maxCoinGatherCount = currentCoin;
            ES2.Save(maxCoinGatherCount, MakeFileTag("max_coin_gather_count"));
        }
    }

    public void AddEiCount(EiObject.EI_INDEX _index) {
        eiCountArray[(int)_index]++;
        ES2.Save(eiCountArray, MakeFileTag("ei_count"));
    }

    public int GetEiCount(EiObject.EI_INDEX _index) {
        return eiCountArray[(int)_index];
    }

    public void AddDropEiCount() {
        dropEiCount++;
        ES2.Save(dropEiCount, MakeFileTag("drop_ei_count"));
    }

    public int GetDropEiCount() {
        return dropEiCount;
    }

    public void AddKillFlyObjectCount() {
        killFlyObjectCount++;
        ES2.Save(killFlyObjectCount, MakeFileTag("kill_fly_object_count"));
    }

    public int GetKillFlyObjectCount() {
        return killFlyObjectCount;
    }

    public void AddWeatherPlayCount(WeatherManager.WEATHER _weather) {
        weatherPlayCountArray[(int)_weather]++;
        ES2.Save(weatherPlayCountArray, MakeFileTag("weather_play_count"));
    }

    public int GetWeatherPlayCount(WeatherManager.WEATHER _weather) {
        return weatherPlayCountArray[(int)_weather];
    }

    /// <summary>
    /// Adds the tickets used for one dark-mode start.
    /// </summary>
    public void AddUraFishingCount(int _count) {
        uraFishingCount += _count;
        ES2.Save(uraFishingCount, MakeFileTag("ura_fishing_count"));
    }

    public int GetUraFishingCount() {
        return uraFishingCount;
    }

    public void AddSocialCount() {
        socialCount++;
        ES2.Save(socialCount, MakeFileTag("social_count"));
    }

    public int GetSocialCount() {
        return socialCount;
    }

    public bool IsDailyPlay() {
        return bDailyPlay;
    }

    /// <summary>
    /// Clears and saves the flag, so the daily bonus comes once a day even across restarts.
    /// </summary>
    public void DailyPlayFlagOff() {
        bDailyPlay = false;
        ES2.Save(bDailyPlay, MakeFileTag("daily_play"));
    }

    public int GetContinuePlayDayCount() {
        return continuePlayDayCount;
    }

    public int GetMaxCountinuePlayDayCount() {
        return maxContinuePlayDayCount;
    }

    /// <summary>
    /// Lazy singleton: reuses an instance in the scene if present, else creates a host GameObject,
    /// whose Awake then loads saved data.
    /// </summary>
    public static StatisticsManager Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(StatisticsManager)) as StatisticsManager;
                if (_instance == null) {
                    _instance = new GameObject("StatisticsManager", typeof(StatisticsManager)).GetComponent<StatisticsManager>();
                }
            }
            return _instance;
        }
    }
}
