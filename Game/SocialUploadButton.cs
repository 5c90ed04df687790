/*
 * Shares the texture shown in uiTexture, with the text typed into input, to Facebook, Twitter and
 * the device photo album as the checkboxes choose. Facebook and Twitter uploads that first need a
 * login or publish permission are postponed with the bWaitUpload and bWaitTwitterUpload flags and
 * resumed by plug-in event handlers added in Start and removed in OnDestroy. completionHandler
 * reports the result and closes the share screen; the album copy is written straight to disk.
 */
using UnityEngine;
using System;

using System.Runtime.InteropServices;


public class SocialUploadButton : MonoBehaviour {

    [DllImport ("__Internal")]
    private static extern void _ScreenshotWriteToAlbum (string filename);

	public GameObject parentPanel ;
	public UICheckbox facebookCheck ;
	public UICheckbox twitterCheck ;

	public UICheckbox albumCheck;
	public UIInput input ;
	public UITexture uiTexture ;

	/// <summary>
	/// Set when a Facebook post waits on login or publish reauthorization; the handler that finally
	/// posts clears it.
	/// </summary>
	private bool bWaitUpload = false;
	private bool bWaitTwitterUpload = false;
	/// <summary>
	/// Refreshed only when reauthorization succeeds, from whether the session holds publish_stream.
	/// </summary>
	private bool _hasPublishPermission = false ;
	bool _hasPublishActions = false ;

	// The handlers added to the plug-ins' static events, removed again in OnDestroy.
	Action reauthorizationSucceeded, sessionOpened;
	Action<object> twitterFinished;
	Action<string> twitterFailed, twitterLoggedIn;

	/// <summary>
	/// Both outcomes close the wait panel and destroy the parent panel, so the share screen always
	/// ends after one reply: Facebook's, or Twitter's when Facebook is not checked.
	/// </summary>
	void  completionHandler (string error , object result)
    {
		GameObject popup = null;       

		// A non-null error selects the failure popup; only a success counts toward the social
		// statistics.
		if (error != null)
        {
			popup = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
            popup.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_UPLOAD_FAIL, null);
            Debug.LogError(error);
			GameManager.Instance.GetUiPanelManager().CloseWaitPanel() ;
			GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
		}
        else
        {
			Debug.Log ("upload succeed");
			popup = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
            popup.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_UPLOAD_SUCCESS, null);
            StatisticsManager.Instance.AddSocialCount();
			GameManager.Instance.GetUiPanelManager().CloseWaitPanel() ;
			GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
		}
	}

    // Use this for initialization
    void Start()
    {
        FacebookAndroid.init(true);

		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceeded = () => {
			_hasPublishPermission = FacebookAndroid.getSessionPermissions().Contains( "publish_stream" );
			_hasPublishActions = FacebookAndroid.getSessionPermissions().Contains( "publish_actions" );
			if( bWaitUpload == true )
			{
				PostImage();
				bWaitUpload = false;
			}
		};

		// listen for a successful login or that the session was restored from the cache
		FacebookManager.sessionOpenedEvent += sessionOpened = () => {
			// Posts only if a publish permission is known and an upload is waiting; any other
			// session opening asks for publish permissions, whose success handler then posts.
			if( _hasPublishPermission && bWaitUpload == true )
			{
				PostImage();
				bWaitUpload = false;
			}
			else
			{
				string[] publishPermissions = new string[] { "publish_actions","publish_stream" };
				FacebookAndroid.reauthorizeWithPublishPermissions( publishPermissions, FacebookSessionDefaultAudience.Everyone);
			}
		};

        TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");

		// Finishes a Twitter upload that was postponed by TwitterUpload while login was pending.
		TwitterAndroidManager.loginDidSucceedEvent += twitterLoggedIn = (username) => {
			if( bWaitTwitterUpload == true )
			{
				TwitterUpload();
				bWaitTwitterUpload = false;
			}
		};

		// The Twitter reply ends an upload that has no Facebook part; otherwise the Facebook reply
		// ends it.
		TwitterAndroidManager.requestDidFinishEvent += twitterFinished = (result) => {
			if( !facebookCheck.isChecked )
				completionHandler(null, result);
		};
		TwitterAndroidManager.requestDidFailEvent += twitterFailed = (error) => {
			if( !facebookCheck.isChecked )
				completionHandler(error, null);
		};
	}

	void OnDestroy()
	{
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceeded;
		FacebookManager.sessionOpenedEvent -= sessionOpened;
		TwitterAndroidManager.requestDidFinishEvent -= twitterFinished;
		TwitterAndroidManager.requestDidFailEvent -= twitterFailed;
		TwitterAndroidManager.loginDidSucceedEvent -= twitterLoggedIn;
	}

    /// <summary>
    /// Facebook and Twitter can both start; the wait panel covers them until completionHandler
    /// closes it. An album-only share closes the panel at once, and with nothing checked the click
    /// does nothing.
    /// </summary>
    void OnClick()
    {
		bool bUpload = false;

        if (facebookCheck.isChecked)
        {
            FacebookUpload();

			bUpload = true;
        }

		if (twitterCheck.isChecked) {
			
			TwitterUpload();
			bUpload = true;
		}

		if (albumCheck.isChecked) {
			AlbumUpload();
		}

		if (bUpload) {
			GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.WAIT) ;
		} else if (albumCheck.isChecked) {
			GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
		}

    }

    void FacebookUpload()
    {
        // Without a valid session it logs in with read permission first; sessionOpened then posts
        // or requests publish rights.
        if (!FacebookAndroid.isSessionValid())
        {
            string[] readPermissions = new string[] { "email" };
			FacebookAndroid.loginWithReadPermissions( readPermissions );
			bWaitUpload = true;
			return ;
        }
            
        PostImage();


    }

    void PostImage()
    {
		
        // The cast requires mainTexture to be a Texture2D and throws InvalidCastException
        // otherwise.
        Texture2D texture2D = (Texture2D)uiTexture.mainTexture;
        byte[] image = texture2D.EncodeToPNG();

		// Without publish permission the session is reauthorized first, and the reauthorization
		// handler posts.
		if( _hasPublishPermission )
		{

			Facebook.instance.postImage(image, input.label.text, completionHandler);
		}
		else
		{
			bWaitUpload = true;
			FacebookAndroid.reauthorizeWithPublishPermissions( new string[] { "publish_actions","publish_stream" }, FacebookSessionDefaultAudience.Everyone);
		}
    }

    void TwitterUpload()
    {
        // When logged out the post is postponed; the loginDidSucceed handler calls this method
        // again.
        if (!TwitterAndroid.isLoggedIn())
        {
            TwitterAndroid.showLoginDialog();
            Debug.Log("show loginDialog");
            bWaitTwitterUpload = true;
            return;
        }
        Debug.Log("login twitter");
        
        Texture2D texture2D = (Texture2D)uiTexture.mainTexture;
        byte[] image = texture2D.EncodeToPNG();

        TwitterAndroid.postStatusUpdate(input.label.text, image);
    }

    private string GetDocumentsPath()
    {

        // Drops the last five characters and then the last path segment of dataPath:
        // /a/b/App.app/Data becomes /a/b/App.app, then /a/b, giving /a/b/Documents/.
        string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        path = path.Substring(0, path.LastIndexOf("/"));
        return path + "/Documents/";
    }

    public string ScreenShotNameByDate(int width, int height)
    {
        // The timestamp has one-second resolution, so two calls in the same second with the same
        // size give the same name.
        return string.Format("{0}/screen_{1}x{2}_{3}.png",
                             GetDocumentsPath(), width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }


    public string ScreenShotName()
    {
        return string.Format("{0}/screenshot.png", GetDocumentsPath());
    }

    void AlbumUpload()
    {
        Texture2D texture2D = (Texture2D)uiTexture.mainTexture;
        // Encodes at JPEG quality 75 rather than PNG as the network uploads do.
        JPGEncoder jpgEncoder = new JPGEncoder(texture2D, 75);
        string fileName = string.Format("ei_screenshot_{0}.jpg",System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
        // The path climbs four directories above persistentDataPath into DCIM/Camera, and a second
        // save within the same second overwrites the first.
        string filePath = Application.persistentDataPath 
            + "/../../../../DCIM/Camera/"+fileName;
        System.IO.File.WriteAllBytes(filePath, jpgEncoder.GetBytes());

        // Asks GameManager to refresh the gallery once the file exists.
        GameManager.Instance.RefreshGallery();
        Debug.Log(fileName);
    }
}
