using UnityEngine;

/// <summary>
/// Pops up one runtime panel on click, e.g. the collection, missions, port or help.
/// </summary>
public class PopupPanelButton : MonoBehaviour
{
    public UiPanelManager.UI_PANEL panel;

    void OnClick()
    {
        GameManager.Instance.GetUiPanelManager().PopupPanel(panel);
    }
}
