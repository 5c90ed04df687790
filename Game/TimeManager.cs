/*
 * Drying countdown. Remaining time is the stage's table time for the current weather minus elapsed
 * seconds, where elapsed is wall-clock time since DataManager's saved start plus warped seconds
 * and fan acceleration. WarpTime adds a share of the remaining time to addWarfTIme, and Update
 * moves curWarfTime toward it so the clock visibly fast-forwards over about four seconds.
 * StartDryTimeCheck applies the warps of time items still held for their stage, and PrintTimeLabel
 * shows the result with blinking separators.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour 
{
	const string timeFormat = "{0:D2}:{1:D2}:{2:D2}";
	const string noneTimeFormat = "{0:D2} {1:D2} {2:D2}";
	System.DateTime startDryTime;
	public TimeTableWeather[] timeTableBySecond;
	public UILabel remainTimeLabel;
	/// <summary>
	/// Warped seconds gained per real second; WarpTime overwrites it.
	/// </summary>
	float warfSpeed = 40f;
	int addWarfTIme;

	float curWarfTime;
	float curTime;
	bool bNoneTimeFormat;
	
	public bool bDebugMode;

	void Awake() 
	{
		GameManager.Instance.SetTimeManager(this);
	}
	
	void Update()
	{
		if(GameManager.Instance.IsDryStart())
		{
			// curWarfTime is clamped so it never passes addWarfTIme.
			if (curWarfTime < addWarfTIme)
			{
				curWarfTime+=Time.deltaTime*warfSpeed;
				if(curWarfTime>addWarfTIme)
				{
					curWarfTime = addWarfTIme;
				}
			}
			PrintTimeLabel();
		}
	}
	
	public void Reset()
	{
		addWarfTIme = 0;
		curWarfTime = 0f;
	}
	
	public void WarpTime(float warpRate)
	{
		double curElapseSecond = GetElapseSecond();
		// A warp still animating counts as elapsed, so the share is of what is really left.
		int remainSecond = GetDryTime() - (int)(curElapseSecond + addWarfTIme - curWarfTime);
		// Dry time 1000, 400 elapsed, nothing pending: remainSecond is 600 and warpRate 0.5 adds
		// 300.
		addWarfTIme+= (int)(remainSecond*warpRate);
		warfSpeed = addWarfTIme - curWarfTime;
		// Covering 300 pending seconds gives 75 per second, so the catch-up takes four seconds
		// whatever its size.
		warfSpeed = warfSpeed/4f;
	}
	
	public void SetAddWarfTime(int warpTime)
	{
		addWarfTIme = warpTime;
		// Setting both values applies the warp at once, with no catch-up animation.
		curWarfTime = warpTime;
		Debug.Log(addWarfTIme);
	}
	
	public int GetAddWarfTime()
	{
		return addWarfTIme;
	}
	
	public void StartDryTimeCheck()
	{
		// The check only logs; the method carries on.
		if(timeTableBySecond.Length <= (int)GameManager.Instance.GetStage())
		{
			Debug.LogError("time table index over.");
		}
			
		if(GameManager.Instance.GetStage() == BoatItem.BOAT_ITEM.STAGE_2 &&
			DataManager.Instance.IsRemainItem(CookItem.COOKITEM.TENGUNO_UCHIWA))
		{
			WarpTime(1/2f);		
		}
		
		if(GameManager.Instance.GetStage() == BoatItem.BOAT_ITEM.STAGE_3 &&
			DataManager.Instance.IsRemainItem(CookItem.COOKITEM.KAIBEN_DRYER))
		{
			WarpTime(0.6667f);
		}
			
		if(GameManager.Instance.GetStage() == BoatItem.BOAT_ITEM.STAGE_4 &&
			DataManager.Instance.IsRemainItem(CookItem.COOKITEM.MACHINE))
		{
			WarpTime(0.6667f);
		}
			
	}
	
	public bool IsChangeEiComplete()
	{
		// With a 1000-second dry time this turns true after 750 elapsed seconds.
		return GetElapseSecond() > GetDryTime() * 0.75f;
	}
	
	void OnApplicationFocus(bool focusStatus) 
	{
	}
	
	/// <summary>
	/// Wall-clock time since the saved start plus warped seconds and the fans' seconds, so time
	/// skips count as elapsed time.
	/// </summary>
	public double GetElapseSecond()
	{
		return (System.DateTime.UtcNow - DataManager.Instance.GetStartDryTime()).TotalSeconds + curWarfTime + GameManager.Instance.GetDryAccelate();
	}
	
	void PrintTimeLabel()
	{
		double elapseSecond = GetElapseSecond();
		int remainSecond = GetDryTime() - (int)elapseSecond;
		// Past the end the label holds at zeros and the blink stops.
		if(remainSecond < 0)
		{
			remainTimeLabel.text = "00:00:00";
			return;
		}
		
		curTime += Time.deltaTime;
		if (curTime > 1)
		{
			// Switches each second between colon and space separators, so the colons blink.
			bNoneTimeFormat = !bNoneTimeFormat;
			curTime = 0;
		}
		
		// 3725 seconds gives 62 minutes, so hour 1, minute 2, second 5, shown as 01:02:05.
		int minute = (int)(remainSecond / 60.0f);
		int hour = (int)(minute / 60.0f);
		minute = minute % 60;
		int second = remainSecond % 60;
		string time = string.Empty;
		if (bNoneTimeFormat)
		{
			time = string.Format(noneTimeFormat, hour, minute, second);
		}
		else
		{
			time = string.Format(timeFormat, hour, minute, second);
		}
		remainTimeLabel.text = time;
	}
	
	public int GetDryTime()
	{
		if(bDebugMode)
		{
			// Debug mode fixes every dry at 20 seconds.
			return 20;
		}else
		{
			switch(GameManager.Instance.GetWeatherManager().GetWeather())
			{
				case WeatherManager.WEATHER.WEATHER_FINE:
				return timeTableBySecond[(int)GameManager.Instance.GetStage()].fine;
				case WeatherManager.WEATHER.WEATHER_CLOUD:
				return timeTableBySecond[(int)GameManager.Instance.GetStage()].cloud;
				case WeatherManager.WEATHER.WEATHER_RAIN:
				return timeTableBySecond[(int)GameManager.Instance.GetStage()].rain;
				case WeatherManager.WEATHER.WEATHER_THUNDER:
				return timeTableBySecond[(int)GameManager.Instance.GetStage()].thunder;
			}
		}
		// Reached only for a weather with no case above, giving zero dry time.
		return 0;
	}
}

/// <summary>
/// One row per stage, indexed by BOAT_ITEM, holding dry seconds for each weather.
/// </summary>
[System.Serializable]
public class TimeTableWeather
{
	public int fine;
	public int cloud;
	public int rain;
	public int thunder;
}
