using UnityEngine;


/// <summary>
/// Select panel.
/// </summary>
public class SelectBoatPanel : SelectPanelBase
{
    public UraModeChangeHelper _helper;
    public UIImageButton _button;
    public UILabel _label;

    public string buttonText;
    public GameObject buttonTextImage;

    public UIGrid _uiGrid;
    public UIDraggablePanel _dragPanel;

    protected override void OnAwake()
    {
        GameManager.Instance.SetSelectBoatPanel(this);
        base.OnAwake();
    }

    /// <summary>
    /// The chosen boat index is saved as the select history that OnBaseEnable scrolls to.
    /// </summary>
    protected override void OnChangeItem( BaseItem _item )
    {
        _helper.illustObject = _item.gameObject;
        _helper.Reset(((BoatItem)_item).boatIndex);
        DataManager.Instance.SetStageSelectHistory((int)((BoatItem)_item).boatIndex);
        
    }

    /// <summary>
    /// Scrolls from the first cell by one cell width per saved index, then recentres; e.g. history
    /// 2 moves two cells left.
    /// </summary>
    protected override void OnBaseEnable()
    {
        _dragPanel.ResetPosition();
        _dragPanel.MoveRelative(Vector3.left * _uiGrid.cellWidth * DataManager.Instance.GetStageSelectHistory());
        _uiGrid.GetComponent<UICenterOnChild>().Recenter();
    }
}
