using UnityEngine;

/// <summary>
/// The mission list popup. Row i stands for mission i and has the children "clear" and "new",
/// shown for a cleared mission and for a clear not yet seen.
/// </summary>
public class MissionPanel : MonoBehaviour {

    public UILabel pointLabel;
    public GameObject[] missionItemList;

    void Awake()
    {
        GameManager.Instance.SetMissionPanel(this);
    }

    void OnEnable()
    {
        pointLabel.text = string.Format("{0:N0}", MissionManager.Instance.GetMissionPoint());

        for (int i = 0; i < missionItemList.Length; i++)
        {
            bool bClear = MissionManager.Instance.GetMissionClearList().Contains(i);
            missionItemList[i].transform.FindChild("clear").gameObject.SetActive(bClear);
            missionItemList[i].transform.FindChild("new").gameObject.SetActive(MissionManager.Instance.IsNewClearMission(i));
        }
    }

    /// <summary>
    /// Closing the panel acknowledges the new clears, so they are not marked new again.
    /// </summary>
    void OnDisable()
    {
        MissionManager.Instance.ClearNewClearMission();
    }
}
