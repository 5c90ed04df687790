/*
 * Opens the shop from a button: in a dry start it shows the local shop panel, otherwise it asks
 * the UI panel manager for the yami shop popup, and it swaps its icon on request.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour {

    public string ticketSpriteName;
    public string shopSpriteName;
    public UISprite iconSprite;
    public GameObject ticketPanel;
    public GameObject shopPanel;

    void Awake()
    {
        // Registering here lets GameManager reach this button, for example to call ChangeIcon.
        GameManager.Instance.SetShopButton(this);
    }

	void Update () {
	}

    void OnClick()
    {
        if (GameManager.Instance.IsDryStart())
        {
            shopPanel.SetActive(true);
        }
        else 
        {
            GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.YAMI_SHOP);
        }
    }

    public void ChangeIcon(bool bTicket)
    {
        if (bTicket)
        {
            iconSprite.spriteName = ticketSpriteName;
        }
        else
        {
            iconSprite.spriteName = shopSpriteName;
        }
    }
}
