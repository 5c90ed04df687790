/*
 * Registers with GameManager so other code can ask whether any of the seven listed panels is open
 * and close them in one call.
 */
using UnityEngine;

public class UIPanelChecker : MonoBehaviour {

    public GameObject collectPanel;
    public GameObject itemPanel;
    public GameObject GetEiPanel;
    public GameObject cookPanel;
    public GameObject missionPanel;
    public GameObject popupPanel;
    public GameObject ticketPanel;

    void Awake()
    {
        GameManager.Instance.SetUIPanelChecker(this);
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public bool IsPopupPanel()
    {
        if (collectPanel.activeSelf ||
            itemPanel.activeSelf ||
            GetEiPanel.activeSelf ||
            cookPanel.activeSelf ||
            missionPanel.activeSelf ||
            ticketPanel.activeSelf ||
            popupPanel.activeSelf)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Deactivates six of the panels; GetEiPanel is left as it is, so IsPopupPanel can still report
    /// true afterwards if it is open.
    /// </summary>
    public void AllPanelClear()
    {
        collectPanel.SetActive(false);
        itemPanel.SetActive(false);
        cookPanel.SetActive(false);
        missionPanel.SetActive(false);
        ticketPanel.SetActive(false);
        popupPanel.SetActive(false);
    }


}
