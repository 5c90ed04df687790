/*
 * Opens the social upload panel and gives it the texture currently shown in the screenshot view.
 */
using UnityEngine;

public class ScreenShotNextButton : MonoBehaviour {

    public SocialUploadPanel socialPanel;
    public UITexture uiTexture;

    void OnClick()
    {
        // show panel..
        socialPanel.gameObject.SetActive(true);
        // The panel is activated first, then handed the texture.
        socialPanel.SetTexture(uiTexture.mainTexture);
    }
}
