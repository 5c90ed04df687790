/*
 * Buys the ticket pack centered in the scrolling grid through Google Play in-app billing, mapping
 * each of the three ticket indexes to its product id, then shows the wait popup.
 */
using UnityEngine;

public class BuyTicketItem : MonoBehaviour 
{
	public UICenterOnChild centerGrid;
	public GameObject parentPanel;

	public YamiTicketAnimationPanel animationPanel;

	void Start () 
	{
	}
	
	void Update () 
	{
	
	}

	void OnClick()
	{
		// With nothing centered there is no ticket to buy, so the click does nothing.
		if (centerGrid.centeredObject == null)
		{
			return;
		}
		TicketItem item = centerGrid.centeredObject.GetComponent<TicketItem>();
		switch((TicketItem.TICKET_INDEX)item.GetItemIndex())
		{
		case TicketItem.TICKET_INDEX.TICKET_3:
			GoogleIAB.purchaseProduct("jp.zendelix.eiproject.yami_1");
			break;
		case TicketItem.TICKET_INDEX.TICKET_10:
			GoogleIAB.purchaseProduct("jp.zendelix.eiproject.yami_2");
			break;
		case TicketItem.TICKET_INDEX.TICKET_18:
			GoogleIAB.purchaseProduct("jp.zendelix.eiproject.yami_3");
			break;
		}
		// The wait popup opens even when the index matched no case and no purchase started.
		GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.WAIT);
	}
}
