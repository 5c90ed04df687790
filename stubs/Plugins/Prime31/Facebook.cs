// Stand-in of the Prime31 Facebook plug-in (FacebookAndroid, FacebookManager, Facebook, FacebookSessionDefaultAudience): sign-in always works, posts go to an outbox folder.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience
{
	Everyone,
}

public static class FacebookAndroid
{
	public static void init(bool printKeyHash)
	{
	}

	public static bool isSessionValid()
	{
		return Prime31PluginHost.Get().facebookSession;
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>(Prime31PluginHost.Get().facebookPermissions);
	}

	/// <summary>Opens the session on a later frame with those permissions and raises sessionOpenedEvent.</summary>
	public static void loginWithReadPermissions(string[] permissions)
	{
		Debug.Log("Facebook: login");
		Prime31PluginHost.Later(() =>
		{
			Prime31PluginHost host = Prime31PluginHost.Get();
			host.facebookSession = true;
			Grant(host, permissions);
			FacebookManager.RaiseSessionOpened();
		});
	}

	/// <summary>Grants the permissions on a later frame and raises reauthorizationSucceededEvent.</summary>
	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		Debug.Log("Facebook: reauthorize");
		Prime31PluginHost.Later(() =>
		{
			Grant(Prime31PluginHost.Get(), permissions);
			FacebookManager.RaiseReauthorizationSucceeded();
		});
	}

	static void Grant(Prime31PluginHost host, string[] permissions)
	{
		if (permissions == null) return;
		foreach (string p in permissions)
		{
			if (!host.facebookPermissions.Contains(p)) host.facebookPermissions.Add(p);
		}
	}
}

public class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action reauthorizationSucceededEvent;

	internal static void RaiseSessionOpened()
	{
		if (sessionOpenedEvent != null) sessionOpenedEvent();
	}

	internal static void RaiseReauthorizationSucceeded()
	{
		if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent();
	}
}

public class Facebook
{
	static readonly Facebook mInstance = new Facebook();

	public static Facebook instance
	{
		get { return mInstance; }
	}

	/// <summary>Writes the image (and the message beside it) into persistentDataPath/outbox and reports success on a later frame: completionHandler(null, result).</summary>
	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		string path = Prime31PluginHost.WriteOutbox("facebook", image, message);
		Debug.Log("Facebook: posted image " + path);
		Prime31PluginHost.Later(() =>
		{
			if (completionHandler != null) completionHandler(null, new Dictionary<string, object> { { "id", "1" } });
		});
	}
}
