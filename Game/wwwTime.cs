/*
 * Reads the current UTC time from an HTTP response's Date header and reports it through a
 * callback, once for each GetTime call. Update reports failure if no answer arrives within 3
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class wwwTime : MonoBehaviour {
	public delegate void timeCallBack( bool bSuc, System.DateTime dt );

	private timeCallBack			callBackFunc;
	private WWW						mainWWW;

	private bool					bRequest;
	private float					oldTime;

	void Awake()
	{
		DontDestroyOnLoad(this);
		bRequest = false;

		GameManager.Instance.SetWwwTime(this);
	}

	void Update()
	{
		// The timeout and the coroutine both clear bRequest, so only the first of them invokes the
		// callback.
		if(bRequest && Time.time - oldTime > 3.0f)
		{
			System.DateTime dt = new System.DateTime(1990,1,1);
			callBackFunc( false, dt );
			bRequest = false;
		}
	}
	public void GetTime( timeCallBack callBack )
	{
		callBackFunc = callBack;
		StartCoroutine( GetWWWTime() );

		bRequest = true;
		oldTime = Time.time;
	}

	IEnumerator GetWWWTime() {
		// Each request reads its own WWW, even when a later GetTime has replaced mainWWW.
		WWW www = mainWWW = new WWW( "http://wwp.greenwichmeantime.com/time/scripts/clock-8/runner.php?tz=gmt" );
		yield return www;

		if(!bRequest)
		{
			yield break;
		}

		if(www.error == null)
		{
			Debug.Log("ok");
			// The time comes from the DATE response header, parsed and then converted to UTC.
			System.DateTime dt = System.DateTime.Parse(www.responseHeaders["DATE"]).ToUniversalTime();
			callBackFunc( true, dt );
			bRequest = false;
		}
		else
		{
			// Failures pass false with a fixed DateTime.
			System.DateTime dt = new System.DateTime(1990,1,1);
			callBackFunc( false, dt );
			bRequest = false;
		}
	}
}
