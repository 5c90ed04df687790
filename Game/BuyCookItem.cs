/*
 * Handles the buy button of the cook item panel. It takes the panel's selected CookItem, refuses
 * with a buy-coin popup when the player has too few coins, plays the visual effect tied to that
 * item and, for the three time items, fast-forwards the drying clock. It then adds the item's
 * count to the saved inventory, spends the coins, flashes the camera while a dry runs, closes the
 * parent panel and rechecks missions.
 */
using UnityEngine;

public class BuyCookItem : MonoBehaviour 
{
	public GameObject parentPanel;
	void Start () 
	{
	}
	
	void Update () 
	{
	}

	void OnClick()
	{
		CookItem item = (CookItem)GameManager.Instance.GetCookItemPanel().GetSelectItem();
		// A cost equal to the balance is allowed: 100 coins buys a 100-coin item and leaves 0.
		if (item.coinCost > DataManager.Instance.GetUserCoin())
		{
			GameObject popup = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
			popup.GetComponent<PopupMessagePanel>().PopupMessageForConnectBuyCoin();
			return;
		}

		// Every effect plays at the same point, depth z -20.
		Vector3 PositionZ20 = new Vector3(0, 0, -20);
		// Items with no case here still get counted and charged below; they only play no effect.
		switch((CookItem.COOKITEM)item.GetItemIndex())
		{
		case CookItem.COOKITEM.SALAD_OIL:
		case CookItem.COOKITEM.COLOR_SYRUP:
		case CookItem.COOKITEM.MIRIN:
		case CookItem.COOKITEM.EIYOU_DRINK:
		case CookItem.COOKITEM.KAIYOU:
		case CookItem.COOKITEM.WAIHANOKAZE:
		case CookItem.COOKITEM.MINUSION:
		case CookItem.COOKITEM.KINBACO_OSAKE:
		case CookItem.COOKITEM.INDIAN_TEAR:
		case CookItem.COOKITEM.OTOMENO_KYUBI:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.WATER, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.GANSOUZAI:
		case CookItem.COOKITEM.ARAJIO:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.WHITE_GAS, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.OGAKUZU:
		case CookItem.COOKITEM.INISIENOSUNA:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.DIRT_GAS,PositionZ20);
				break;
			}
		case CookItem.COOKITEM.SMOKECHIP:
		case CookItem.COOKITEM.GENTLEMAN_TANASIMI:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.SMOKE, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.ANIMAL:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.ANIMAL, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.HORROR:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.HORROR, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.SAME_BLOOD:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.BLOOD, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.MAGIC_POWDER:
		case CookItem.COOKITEM.TOTSUZEN_VIRUS:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.POWDER, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.TENGUNO_UCHIWA:
			{
				// Checked before AddItemCount below, so the warp fires here only when none were
				// held; held ones are applied by TimeManager.StartDryTimeCheck when a dry starts
				// on stage 2.
				if(!DataManager.Instance.IsRemainItem(CookItem.COOKITEM.TENGUNO_UCHIWA))
				{
					// Skips half the remaining dry time: with 600 seconds left, 300 warped seconds
					// are added.
					GameManager.Instance.GetTimeManager().WarpTime(1/2f);		
				}
				break;
			}
		case CookItem.COOKITEM.KAIBEN_DRYER:
			{
				if(!DataManager.Instance.IsRemainItem(CookItem.COOKITEM.KAIBEN_DRYER))
				{
					// Skips about two thirds of what is left: 600 seconds left gives (int)(600 *
					// 0.6667) = 400.
					GameManager.Instance.GetTimeManager().WarpTime(0.6667f);
				}
				break;
			}
		case CookItem.COOKITEM.MACHINE:
			{
				if(!DataManager.Instance.IsRemainItem(CookItem.COOKITEM.MACHINE))
				{
					GameManager.Instance.GetTimeManager().WarpTime(0.6667f);
				}
				// Unlike the other two time items, the machine effect plays whether or not the
				// warp fires.
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.MACHINE_EFFECT, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.SIBIRE_NOROI:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.THUNDER, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.SIOSAIMISTO:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.SMOKE_WHITE, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.BOKUJU:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.NEW_WATER, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.VODKA:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.FRAME, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.DOKUSHIN:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.DOKUSHIN, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.RICHKASTARD:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.CREAM, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.ETERU:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.ETERU, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.RECIPE:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.RECIPE, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.ITO:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.ITO, PositionZ20);
				break;
			}
		case CookItem.COOKITEM.OHUKURO:
			{
				GameManager.Instance.GetEffectManager().PlayEffect(EffectManager.EFFECT_TYPE.OHUKURO, PositionZ20);
				break;
			}
		}
		
		// The count is added only after the switch, so the IsRemainItem checks above still see the
		// stock from before this purchase.
		DataManager.Instance.AddItemCount((CookItem.COOKITEM)item.GetItemIndex(), item.itemCount);
		DataManager.Instance.DecreaseCoin(item.coinCost);
		// The flash only shows while a dry is running.
		if(GameManager.Instance.IsDryStart())
		{
			GameManager.Instance.GetMainCamera().GetComponent<MainCamara>().Flash(0.3f);
		}
		parentPanel.SetActive(false);
		// Runs after the count and coins are updated, so missions see the new totals.
		MissionManager.Instance.CheckMissionComplete();
	}
}
