// Stand-in of the Prime31 Twitter plug-in (TwitterAndroid, TwitterAndroidManager): the login dialog logs in at once and reports it on a later frame, posts go to an outbox folder.
using System;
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
		Prime31PluginHost.Later(() => TwitterAndroidManager.RaiseLoginDidSucceed("player"));
	}

	/// <summary>Writes the image and status text into persistentDataPath/outbox (when logged in) and reports the result on a later frame.</summary>
	public static void postStatusUpdate(string status, byte[] image)
	{
		if (!isLoggedIn())
		{
			Debug.Log("Twitter: not logged in, nothing posted");
			Prime31PluginHost.Later(() => TwitterAndroidManager.RaiseRequestDidFail("not logged in"));
			return;
		}
		string path = Prime31PluginHost.WriteOutbox("twitter", image, status);
		Debug.Log("Twitter: posted " + path);
		Prime31PluginHost.Later(() => TwitterAndroidManager.RaiseRequestDidFinish(path));
	}
}

public class TwitterAndroidManager
{
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;
	public static event Action<string> loginDidSucceedEvent;

	internal static void RaiseLoginDidSucceed(string username)
	{
		if (loginDidSucceedEvent != null) loginDidSucceedEvent(username);
	}

	internal static void RaiseRequestDidFinish(object result)
	{
		if (requestDidFinishEvent != null) requestDidFinishEvent(result);
	}

	internal static void RaiseRequestDidFail(string error)
	{
		if (requestDidFailEvent != null) requestDidFailEvent(error);
	}
}
