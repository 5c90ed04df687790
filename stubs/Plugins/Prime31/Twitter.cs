// Stand-in of the Prime31 Twitter plug-in (TwitterAndroid): the login dialog logs in at once, posts go to an outbox folder.
using UnityEngine;

public static class TwitterAndroid
{
	public static void init(string consumerKey, string consumerSecret)
	{
	}

	public static bool isLoggedIn()
	{
		return Prime31PluginHost.Get().twitterLoggedIn;
	}

	public static void showLoginDialog()
	{
		Debug.Log("Twitter: login");
		Prime31PluginHost.Get().twitterLoggedIn = true;
	}

	/// <summary>Writes the image and status text into persistentDataPath/outbox (when logged in).</summary>
	public static void postStatusUpdate(string status, byte[] image)
	{
		if (!isLoggedIn())
		{
			Debug.Log("Twitter: not logged in, nothing posted");
			return;
		}
		string path = Prime31PluginHost.WriteOutbox("twitter", image, status);
		Debug.Log("Twitter: posted " + path);
	}
}
