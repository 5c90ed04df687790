/*
 * Opens the configured url through Application.OpenURL when clicked.
 */
using UnityEngine;

public class WebLinkButton : MonoBehaviour 
{
	public string url;

	void OnClick()
	{
		Application.OpenURL(url);
	}

}
