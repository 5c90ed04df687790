/*
 * Holding the button calls the spawn manager's AutoCollect at once and again every half second
 * until release, passes the press state to LookAtFallinBox and plays the vacuum sound. A single
 * click also collects, then ignores further clicks for 2.5 seconds.
 */
using UnityEngine;

public class AutoCollectButton : MonoBehaviour 
{
	float curTime;
	bool bWait;
	public AudioSource vacumSound;
	float autoCollectCheckCutTime;
	bool bAutoCollectCheck;
	
	void Update()
	{
		if(bAutoCollectCheck)
		{
			autoCollectCheckCutTime += Time.deltaTime;
			if(autoCollectCheckCutTime > 0.5f)
			{
				autoCollectCheckCutTime = 0;
				GameManager.Instance.GetEiSpawnManager().AutoCollect();	
			}
		}
		
		if(!bWait)
		{
			return;
		}
		curTime += Time.deltaTime;
		if(curTime > 2.5f)
		{
			bWait = false;
			curTime = 0;
		}
	}
	
	void OnClick()
	{
		if(!bWait)
		{
			curTime = 0;
			GameManager.Instance.GetEiSpawnManager().AutoCollect();
			bWait = true;
		}
	}
	
	void OnPress(bool bPress)
	{
		GameManager.Instance.GetEiSpawnManager().LookAtFallinBox(bPress);
		
		if (bPress)
		{
			GameManager.Instance.GetEiSpawnManager().AutoCollect();
			vacumSound.volume = 2;
			vacumSound.Play();
		}else
		{
			vacumSound.Stop();
		}
		bAutoCollectCheck = bPress;
	}
	
	/// <summary>
	/// Lets other buttons end the held-collect repeat and silence the sound without a release
	/// event.
	/// </summary>
	public void StopAutoCollect()
	{
		bAutoCollectCheck = false;
		vacumSound.Stop();
	}
	
	
}
