/*
 * Title screen tap handler: a tap during titleAnimation jumps it to its end, and a tap after it
 * finishes loads mainScene. On start with the daily-play flag set, it hands the current Unity
 * activity to a Java plug-in class through AndroidJavaClass static calls.
 */
using UnityEngine;

public class TouchToNextScene : MonoBehaviour {

    public GameObject minatoPanel;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        if (StatisticsManager.Instance.IsDailyPlay())
        {
            AndroidJavaClass gameFeatCls =
              new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            gameFeatCls.CallStatic("activateGF", activity, true, true, true);
            gameFeatCls.CallStatic("setPopupProbability", 1);
            gameFeatCls.CallStatic("loadPopupAd", activity, "Main Camera");
            Debug.Log("gamefeat popup");
        }
    }


    void OnClick()
    {

        if (minatoPanel.animation.IsPlaying("titleAnimation"))
        {
            // Setting time to the clip length finishes the animation, so the next tap reaches
            // LoadLevel.
            minatoPanel.animation["titleAnimation"].time = minatoPanel.animation["titleAnimation"].length;

            return;
        }

        Application.LoadLevel("mainScene");
    }





}
