/*
 * Closes its ticket animation panel on click, ignoring clicks while the animation is still
 * playing.
 */
using UnityEngine;

public class YamiAnimationCloseButton : MonoBehaviour
{

    public YamiTicketAnimationPanel parentPanel;

    void OnClick()
    {

        if (parentPanel.IsPlaying())
        {
            return;
        }

        GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel.gameObject);

    }
}
