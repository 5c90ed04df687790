/*
 * Waits while the panel's titleAnimation plays, then activates the more-apps button; the
 * activeSelf check means it is only set active when it is off.
 */
using UnityEngine;

public class TouchLabel : MonoBehaviour {
    UITexture uiTexture;
    float curTime;
    bool bShow = true;
    public GameObject minatoPanel;
    public GameObject moreAppsButton;
	// Use this for initialization
	void Start () {
        uiTexture = GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update () {
        
        if (minatoPanel.animation.IsPlaying("titleAnimation"))
        {
            return;
        }

        if (!moreAppsButton.activeSelf)
        {
            moreAppsButton.SetActive(true);
        }
	}
}
