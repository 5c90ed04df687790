// Stand-in of the Prime31 Google in-app billing plug-in (GoogleIAB, GoogleIABManager): purchases answer on a later frame, unpaid by default.
using System;
using UnityEngine;

public static class GoogleIAB
{
	static bool? testResult = false;

	/// <summary>Only tests call this: true makes purchases succeed, false fail (the default), null go unanswered. It lasts until changed.</summary>
	public static void SetTestPurchaseResult(bool? succeed)
	{
		testResult = succeed;
	}

	/// <summary>Answers on a later frame through GoogleIABManager's events.</summary>
	public static void purchaseProduct(string productId)
	{
		Debug.Log("GoogleIAB.purchaseProduct(" + productId + ")");
		bool? result = testResult;
		if (result == null) return;
		Prime31PluginHost.Later(() =>
		{
			if (result == true) GoogleIABManager.RaisePurchaseSucceeded(productId);
			else GoogleIABManager.RaisePurchaseFailed("User canceled. (response: -1005:User cancelled)");
		});
	}
}

public class GoogleIABManager
{
	/// <summary>A purchase went through: the product id.</summary>
	public static event Action<string> purchaseSucceededEvent;
	/// <summary>A purchase failed: the reason.</summary>
	public static event Action<string> purchaseFailedEvent;

	internal static void RaisePurchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId);
	}

	internal static void RaisePurchaseFailed(string message)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(message);
	}
}
