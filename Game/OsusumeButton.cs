/*
 * Drives a recommendation button on Android. Start activates a Java plugin class through the
 * current Unity activity. Update flips the button sprite every 2.5 s between the first name and a
 * random other one. OnClick asks the plugin's controller to show its view for the current
 * activity. The two string-message handlers hide the banner while that view is shown and show it
 * again when it closes.
 */
using UnityEngine;

public class OsusumeButton : MonoBehaviour {

    public UISprite buttonSprite;

    float curTime = 0.0f;

    /// <summary>
    /// Entry 0 is the resting sprite, and entries 1 onwards are the alternates picked at random.
    /// </summary>
    public string[] spriteName;

	// Use this for initialization
	void Start () {
        AndroidJavaClass gameFeat = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        gameFeat.CallStatic("activateGF", currentActivity, true, true, true);
	}
	
	// Update is called once per frame
	void Update () {
        curTime += Time.deltaTime;
        if (curTime > 2.5f )
        {
            this.curTime = 0.0f;
            // Alternates between sprites. From the resting sprite it picks one of entries 1 to
            // Length-1, so with four names that is 1, 2 or 3. Any other sprite returns to entry 0.
            if (buttonSprite.spriteName == spriteName[0])
            {
                buttonSprite.spriteName = spriteName[Random.Range(1, spriteName.Length)];
            }
            else
            {
                buttonSprite.spriteName = spriteName[0];
            }
        }
	}

    // コンテンツボタンの処理
    void OnClick()
    {
        // A new controller object is created on every click, and its show call is given the
        // current activity.
        AndroidJavaObject gameFeatAppController = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        gameFeatAppController.Call("show", currentActivity);
    }

    void didCloseGameFeat(string msg)
    {
        Debug.Log(msg);
        GameManager.Instance.ShowFluctBanner();
    }

    void didShowGameFeat(string msg)
    {
        Debug.Log(msg);
        GameManager.Instance.HideFluctBanner();
    }
}
