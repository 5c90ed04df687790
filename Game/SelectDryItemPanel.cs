/*
 * A selection panel whose only addition is registering itself with GameManager before the base
 * setup.
 */
using UnityEngine;

public class SelectDryItemPanel : SelectPanelBase {

    protected override void OnAwake()
    {
        GameManager.Instance.SetSelectDryItemPanel(this);
        base.OnAwake();
    }

}
