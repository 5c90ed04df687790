/// <summary>
/// Every public method forwards to one native ad call on the iOS player and does nothing elsewhere
/// (the editors, Android), where no native ad code exists.
/// </summary>
public class NativeInterface
{
	/// <summary>
	/// "__Internal" binds to symbols statically linked into the same iOS executable, so each
	/// EntryPoint string must match the exported native function name exactly or the call fails at
	/// runtime.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="showBannerAd")]
	private static extern void showBannerAd();

	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="hideBannerAd")]
	private static extern void hideBannerAd();

	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="showWallAd")]
	private static extern void showWallAd();

	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="showIconAd")]
	private static extern void showIconAd();

	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="hideIconAd")]
	private static extern void hideIconAd();

	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="showTitleIntersAd")]
	private static extern void showTitleIntersAd();

	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="showIntersAd")]
	private static extern void showIntersAd();

	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="showResultIntersAd")]
	private static extern void showResultIntersAd();

	/// <summary>
	/// The platform is checked on every call rather than cached, so calling this in editor play
	/// mode just returns without touching the extern.
	/// </summary>
	public static void banner()
	{
		// The native entry points resolve only when the symbol is linked into the iOS build.
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			showBannerAd();
		}
	}

	/// <summary>
	/// No shown state records whether a banner is up, so hiding without an earlier banner() call
	/// still forwards to native code.
	/// </summary>
	public static void hideBanner()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			hideBannerAd();
		}
	}

	public static void wall()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			showWallAd();
		}
	}

	public static void icon()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			showIconAd();
		}
	}

	/// <summary>
	/// Like hideBanner, this keeps no managed-side flag, so pairing show and hide calls is left to
	/// callers and native code.
	/// </summary>
	public static void hideIcon()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			hideIconAd();
		}
	}

	/// <summary>
	/// The three interstitial methods differ only in which native symbol they call, so any
	/// difference between placements lives on the native side.
	/// </summary>
	public static void titleInters()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			showTitleIntersAd();
		}
	}

	public static void inters()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			showIntersAd();
		}
	}

	public static void resultInters()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			showResultIntersAd();
			// Runs only on the iOS player, after the native call has returned.
			UnityEngine.Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
		}
	}
}
