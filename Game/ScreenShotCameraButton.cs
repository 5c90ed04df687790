/*
 * A camera button with two behaviours. If the screenshot view is open, a click hides it. Otherwise
 * it force-closes the panel linked to closeButton and hides the in-game UI, then flashes the main
 * camera, captures the screen and plays the camera sound.
 */
using UnityEngine;

public class ScreenShotCameraButton : MonoBehaviour {

    public GameObject uiTexutreOB;
    public CloseDestroyButton closeButton;

    void OnClick()
    {
        if (uiTexutreOB.activeSelf)
        {
            uiTexutreOB.SetActive(false);
        }
        else
        {
            // destroy all ..
            closeButton.ForceDestroyPanel();

            // Force hide.
            GameManager.Instance.HideIngameUI();

            // The in-game UI is hidden before CaptureScreenShot is called.
            GameManager.Instance.GetMainCamera().GetComponent<MainCamara>().Flash();
            GameManager.Instance.CaptureScreenShot();
            GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_CAMERA);
        }
    }
}
