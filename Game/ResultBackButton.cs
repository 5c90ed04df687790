using UnityEngine;

/// <summary>
/// The result panel's back button: returns to the lobby and closes the result panel.
/// </summary>
public class ResultBackButton : MonoBehaviour
{
    public GameObject parentPanel;

    void OnClick()
    {
        GameManager.Instance.GoToLobby();
        GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
    }
}
