using UnityEngine;

/// <summary>
/// Handles the billing plug-in's answers to purchaseProduct: closes the wait panel, then gives the
/// tickets or coins bought, or tells of the failure. coinProductIds[i] gives coinAmounts[i] coins.
/// </summary>
public class PurchaseListener : MonoBehaviour
{
    public string[] coinProductIds;
    public int[] coinAmounts;

    void OnEnable()
    {
        GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
    }

    void OnDisable()
    {
        GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
    }

    /// <summary>
    /// Ticket products show the ticket animation, coin packs the buy-success popup; missions are
    /// checked last, so they see the new balance.
    /// </summary>
    void OnPurchaseSucceeded(string productId)
    {
        UiPanelManager panelManager = GameManager.Instance.GetUiPanelManager();
        panelManager.CloseWaitPanel();

        int ticketCount = GetTicketCount(productId);
        if (ticketCount > 0)
        {
            DataManager.Instance.AddTicket(ticketCount);
            GameObject animationPanel = panelManager.PopupPanel(UiPanelManager.UI_PANEL.YAMI_ANIMATION);
            animationPanel.GetComponent<YamiTicketAnimationPanel>().ShowAnimation(ticketCount);
        }
        else
        {
            int index = System.Array.IndexOf(coinProductIds, productId);
            DataManager.Instance.AddCoin(coinAmounts[index]);
            GameObject popup = panelManager.PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
            popup.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_BUYSUCCESS, null);
        }

        MissionManager.Instance.CheckMissionComplete();
    }

    void OnPurchaseFailed(string message)
    {
        Debug.Log(message);
        UiPanelManager panelManager = GameManager.Instance.GetUiPanelManager();
        panelManager.CloseWaitPanel();
        GameObject popup = panelManager.PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
        popup.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_BUYFAIL, null);
    }

    /// <summary>
    /// The ticket products, as BuyTicketItem buys them for each TICKET_INDEX (TICKET_3, TICKET_10,
    /// TICKET_18); 0 for any other product.
    /// </summary>
    int GetTicketCount(string productId)
    {
        switch (productId.Substring(productId.LastIndexOf('.') + 1))
        {
            case "yami_1":
                return 3;
            case "yami_2":
                return 10;
            case "yami_3":
                return 18;
        }
        return 0;
    }
}
