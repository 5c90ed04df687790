/*
 * Registers itself with the game manager at start, tints its sprite black, and reports its screen
 * position through the camera that renders its layer.
 */
using UnityEngine;

public class BannerObject : MonoBehaviour 
{
	void Start () 
	{
		GameManager.Instance.SetBannerObejct(this);
		GetComponent<UISprite>().color = Color.black;
	}
	
	public Vector3 GetScreenPosition()
	{
		Camera cam = NGUITools.FindCameraForLayer(this.gameObject.layer);
		Vector3 screenPos = cam.WorldToScreenPoint(this.gameObject.transform.position);		
		Debug.Log(screenPos);
		return screenPos;
	}
}
