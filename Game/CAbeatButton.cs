/*
 * Ad button for Android. Start activates the GameFeat plugin with the current Unity activity, and
 * a click either shows GameFeat's view through its Java controller or opens the AppC Cloud ad
 * view, as bGamefeat chooses. didGetButtonImage, called by name as a message, loads an image file
 * from disk into the button's Texture child.
 */
using UnityEngine;

public class CAbeatButton : MonoBehaviour 
{
	public string imageUrl;
	public int buttonwidth;
	public int buttonheight;
	bool bImageComplete;
	float curTime;
	float targetTime = 5;
	public bool bGamefeat;

	private AppCCloud appCCloud;
		
	void Start () 
	{
		AndroidJavaClass ajc = new AndroidJavaClass ("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Needs the current activity, fetched from UnityPlayer's static currentActivity field.
		ajc.CallStatic("activateGF", jo, true, true, true);	
	}
	
	void OnClick()
	{
		if(bGamefeat)
		{
			AndroidJavaObject gameFeatAppController = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			gameFeatAppController.Call("show", jo);	
			// The Java proxies are disposed after the call to release their JNI references.
			jo.Dispose();
			unityPlayer.Dispose();
			gameFeatAppController.Dispose();
		}else
		{
			GameManager.Instance.GetAppcCloud().Ad.OpenAdView();		
		}
		Debug.Log("cabeat click");
	}
	
	void didGetButtonImage(string imagePath)
	{
		bImageComplete = true;
		transform.FindChild("Texture").gameObject.SetActive(true);
		Debug.Log("didGetButtonImage");
		// The width and height are only a starting size; LoadImage resizes the texture to the
		// file's own dimensions.
		Texture2D texture = new Texture2D(buttonwidth, buttonheight, TextureFormat.RGB24, false);
		byte[] bytes = System.IO.File.ReadAllBytes (imagePath);
		
		texture.LoadImage (bytes);
		transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = texture;
	}

	void OnEnable()
	{
	}
}
