using UnityEngine;

/// <summary>
/// Start button of the boat carousel: the normal (ticketless) counterpart of YamiStartButton.
/// </summary>
public class BoatStartButton : MonoBehaviour
{
    public UICenterOnChild uiCenter;

    void OnClick()
    {
        // The centred boat's stage with no rare tickets, then the item check panel.
        GameManager.Instance.SetStage(uiCenter.centeredObject.GetComponent<BoatItem>().boatIndex, 0);
        GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.START_DRYPANEL);
    }
}
