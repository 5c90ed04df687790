/*
 * Forwards its click to the owning popup as a yes (OK) or no answer.
 */
using UnityEngine;

public class PopupButton : MonoBehaviour {

    public PopupMessagePanel parentPanel;

    public bool bOkbutton = true;

    void OnClick()
    {
        parentPanel.OnButtonClick(bOkbutton);
    }
}
