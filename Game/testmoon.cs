/*
 * Logs this object's screen position as seen by its layer's camera.
 */
using UnityEngine;

public class testmoon : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		Camera nguicam = NGUITools.FindCameraForLayer(gameObject.layer);
		Debug.Log( nguicam.WorldToScreenPoint( gameObject.transform.position ) );
	}

}
