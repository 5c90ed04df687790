using UnityEngine;

/// <summary>
/// On the main camera: registers it with GameManager and flashes the screen white, as a camera
/// shutter or an item does. flashWidget is a full-screen white widget, hidden while no flash runs.
/// </summary>
public class MainCamara : MonoBehaviour {

    public UIWidget flashWidget;
    public float flashTime = 0.5f;

    float curTime;
    float targetTime;
    bool bFlash = false;

    void Awake()
    {
        GameManager.Instance.SetMainCamera(GetComponent<Camera>());
    }

    /// <summary>
    /// The alpha falls from 1 to 0 over the flash time, then the widget is hidden.
    /// </summary>
    void Update()
    {
        if (!bFlash)
        {
            return;
        }
        curTime += Time.deltaTime;
        if (curTime >= targetTime)
        {
            bFlash = false;
            flashWidget.alpha = 0.0f;
            flashWidget.gameObject.SetActive(false);
            return;
        }
        flashWidget.alpha = 1.0f - curTime / targetTime;
    }

    public void Flash()
    {
        Flash(flashTime);
    }

    /// <summary>
    /// A new flash restarts at full white, even while one is fading.
    /// </summary>
    public void Flash(float _time)
    {
        curTime = 0.0f;
        targetTime = _time;
        bFlash = true;
        // Opaque white; Update then fades the alpha.
        flashWidget.color = Color.white;
        flashWidget.gameObject.SetActive(true);
    }
}
