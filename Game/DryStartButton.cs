using UnityEngine;

/// <summary>
/// Start button on the StartDryPanel: starts drying the stage chosen before, hides the lobby and
/// closes the panel.
/// </summary>
public class DryStartButton : MonoBehaviour
{
    public GameObject parentPanel;

    void OnClick()
    {
        GameManager.Instance.StartFishing();

        // The lobby is the active StartPanel; GoToLobby shows it again.
        StartPanel lobby = FindObjectOfType(typeof(StartPanel)) as StartPanel;
        lobby.gameObject.SetActive(false);

        GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
    }
}
