/*
 * A selection panel that registers with GameManager before the base setup. It fills the
 * description box from the chosen CookItem.
 */
using UnityEngine;

public class SelectCookPanel : SelectPanelBase {

    protected override void OnAwake()
    {
        GameManager.Instance.SetCookItemPanel(this);
        base.OnAwake();
    }

    protected override void OnChangeItem( BaseItem item )
    {
        // This cast means every item in this panel must be a CookItem.
        CookItem castItem = (CookItem)item;
        Debug.Log(castItem.cookIndex);
        descBox.ChangeItemLabel(castItem.name, castItem.desc, castItem.coinCost, castItem.itemCount);
    }

}
