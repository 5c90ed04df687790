/*
 * Starts a run from the selector. With zero tickets it opens the ticket-buying message popup.
 * Otherwise it passes the selected count and the centred BoatItem's boatIndex to
 * GameManager.SetStage, closes the parent panel and opens START_DRYPANEL.
 */
using UnityEngine;

public class YamiStartButton : MonoBehaviour
{
    public UIPopupList _popupList;
    public UICenterOnChild uiCenter;
    public GameObject parentPanel;
    public GameObject startDrypanel;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnClick()
    {

        if (DataManager.Instance.GetTicketCount() == 0)
        {

            GameObject popup = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
            popup.GetComponent<PopupMessagePanel>().PopupMessageForConnectBuyTicket();
            return;
        }

        Debug.Log("click");

        

        // The selection must begin with two digits: "03" gives 3, and a shorter or non-numeric
        // start throws.
        int count = int.Parse(_popupList.selection.Substring(0,2));
        
        // A count above the ticket balance does nothing.
        if (count <= DataManager.Instance.GetTicketCount())
        {
            GameManager.Instance.SetStage(uiCenter.centeredObject.GetComponent<BoatItem>().boatIndex, count);

            GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
            GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.START_DRYPANEL);

            StatisticsManager.Instance.AddUraFishingCount(count);
        }

    }
}
