/*
 * Shutter button: a click hides the in-game UI, flashes the main camera, captures a screenshot,
 * plays the camera sound and stops any held auto-collect. Meanwhile LateUpdate blinks the sprite,
 * switching to "shutter_fcs" after 6 seconds and back to "shutter_reg" 1 second later, a 7-second
 * cycle.
 */
using UnityEngine;

public class CameraButton : MonoBehaviour 
{
	public AutoCollectButton autoButton;

	bool bClicked;

	float curTime;
	float flushWaitCurTime;

	float targetTime = 1;
	float flushWaitTargetTime = 6;
	bool bFlush;
	UISprite uiSprite;

	void Start () 
	{
		uiSprite = transform.FindChild("Background").GetComponent<UISprite>();
	}
	
	void LateUpdate()
	{
		// bClicked stays true only until the LateUpdate of the click's frame.
		if(bClicked)
		{
			bClicked = false;	
		}
		
		if(!bFlush)
		{
			flushWaitCurTime += Time.deltaTime;
			if(flushWaitTargetTime < flushWaitCurTime)
			{
				flushWaitCurTime = 0;
				uiSprite.spriteName = "shutter_fcs";
				bFlush = true;
			}
		}
		
		// Runs in the same frame the highlight starts, so the 1-second count begins at once.
		if(bFlush)
		{
			curTime += Time.deltaTime;
			if (curTime > targetTime)
			{
				curTime = 0;
				uiSprite.spriteName = "shutter_reg";
				bFlush = false;
			}
		}
	}
	
	void OnClick()
	{
		GameManager.Instance.HideIngameUI();
		GameManager.Instance.GetMainCamera().GetComponent<MainCamara>().Flash();
		bClicked = true;
		GameManager.Instance.CaptureScreenShot();
		GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_CAMERA);

		autoButton.StopAutoCollect();
	}
	
	
}
