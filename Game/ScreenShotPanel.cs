/*
 * Holds the captured screenshot texture for display. On enable it starts with the upload panel
 * hidden. On disable it shows the in-game UI again, which the camera button hid.
 */
using UnityEngine;

public class ScreenShotPanel : MonoBehaviour {

    public UITexture uiTexture;

    public GameObject uploadPanel;

    public void SetContent( Texture _texture )
    {
        uiTexture.mainTexture = _texture;
    }

    void OnEnable()
    {
        uploadPanel.SetActive(false);
    }

    void OnDisable()
    {
        GameManager.Instance.ShowIngameUI();
    }
}
