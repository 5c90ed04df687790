/*
 * Buys the dry item selected in its panel: each fan size adds 20, 40 or 60 to the game's dry
 * acceleration, then the item's coin cost is deducted.
 */
using UnityEngine;

public class BuyDryItem : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	
	}

	void OnClick()
	{
		BaseItem item = GameManager.Instance.GetSelectDryItemPanel().GetSelectItem();
		// Any other dry item index accelerates nothing but is still charged.
		switch((DryItem.DRY_ITEM)item.GetItemIndex())
		{
		case DryItem.DRY_ITEM.SMALL_FAN:
			GameManager.Instance.DryAccelate(20);
			break;
		case DryItem.DRY_ITEM.MEDIUM_FAN:
			GameManager.Instance.DryAccelate(40);
			break;
		case DryItem.DRY_ITEM.LARGE_FAN:
			GameManager.Instance.DryAccelate(60);
			break;
		}
		DataManager.Instance.DecreaseCoin(item.coinCost);
	}
}
