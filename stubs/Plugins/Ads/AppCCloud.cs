// Stand-in of the appC cloud ad plug-in (AppCCloud): each call prints itself.
using UnityEngine;

public class AppCCloud
{
	/// <summary>The ad side: OpenAdView shows the ad list.</summary>
	public class AppCAd
	{
		public void OpenAdView()
		{
			Debug.Log("AppCCloud: Ad.OpenAdView()");
		}
	}

	readonly AppCAd mAd = new AppCAd();

	public AppCAd Ad
	{
		get { return mAd; }
	}

	public AppCCloud SetMK_iOS(string marketingKey)
	{
		Debug.Log("AppCCloud: SetMK_iOS(" + marketingKey + ")");
		return this;
	}

	public AppCCloud Start()
	{
		Debug.Log("AppCCloud: Start()");
		return this;
	}
}
