/*
 * Starts a Google Play purchase of productId and shows the wait popup.
 */
using UnityEngine;

public class BuyInAppPurchaseButton : MonoBehaviour 
{
	public string productId;
	void OnClick()
	{
		GoogleIAB.purchaseProduct(productId);
		GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.WAIT);
	}
}
