// Stand-in of the Adfurikun ad plug-in (AdfurikunUtility, AdfurikunBannerAd): each call prints itself.
using System;
using UnityEngine;

/// <summary>One banner ad unit set in the inspector.</summary>
[Serializable]
public class AdfurikunBannerAd
{
	public enum AndroidTransition
	{
		DEFAULT,
	}

	public string androidAppID;
}

/// <summary>The ad component (the game finds it on the object named "AdfurikunUtility").</summary>
public class AdfurikunUtility : MonoBehaviour
{
	public enum AdSize
	{
		Banner,
	}

	public AdfurikunBannerAd[] bannerAd;

	public void addCustomSizeAd(string appID, float x, float y, AdSize size, AdfurikunBannerAd.AndroidTransition transition, bool flag)
	{
		Debug.Log(string.Format("Adfurikun: addCustomSizeAd({0}, {1}, {2}, {3}, {4}, {5})", appID, x, y, size, transition, flag));
	}

	public void showCustomSizeAd(int index)
	{
		Debug.Log("Adfurikun: showCustomSizeAd(" + index + ")");
	}

	public void hideCustomSizeAd(int index)
	{
		Debug.Log("Adfurikun: hideCustomSizeAd(" + index + ")");
	}

	public void hideBannerAd(int index)
	{
		Debug.Log("Adfurikun: hideBannerAd(" + index + ")");
	}
}
