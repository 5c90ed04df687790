/*
 * Picks a weather state for each stage by weighted random choice, spawns the matching background
 * prefab at a fixed far position, and plays environment sound for that state. Awake registers the
 * instance with GameManager. DetermineWeater or SetWeather then sets weatherIndex, which
 * GetWeather and EnvironmentSoundStart read later. backGroundList is indexed in enum order, so it
 * needs at least four entries.
 */
using UnityEngine;

[System.Serializable]
public class WeatherProbablity
{
	public float fine;
	public float cloud;
	public float rain;
	public float thunder;
}

public class WeatherManager : MonoBehaviour {
	public GameObject[] backGroundList;
	private GameObject background;

	public enum WEATHER
	{
		WEATHER_FINE,
		WEATHER_CLOUD,
		WEATHER_RAIN,
		WEATHER_THUNDER,

		/// <summary>
		/// This count sentinel sizes the gauge array and bounds the draw loop; it has no background
		/// or sound of its own.
		/// </summary>
		WEATHER_MAX,
	}

	private WEATHER weatherIndex;
	/// <summary>
	/// There is one entry per stage, and stages past the end reuse the last entry.
	/// </summary>
	public WeatherProbablity[] weatherTableByStage;

	private Vector3 spawnPosition;
	public WEATHER	testWeather;

	// Use this for initialization
	void Awake () {
		GameManager.Instance.SetWeatherManager( this );

		// Every background is spawned at this point, 1000 units along z.
		spawnPosition = new Vector3(0, 0, 1000);
	}

	void Start () {
	}

	/// <summary>
	/// Replaces any existing background, then draws a weather for the stage, spawns it and counts
	/// it in the statistics.
	/// </summary>
	public void DetermineWeater( int stage )
	{
		if( background )
		{
			Destroy( background );
		}

		// An out-of-range stage is logged and clamped to the last table entry.
		if(stage >= weatherTableByStage.Length)
		{
			stage = weatherTableByStage.Length - 1;
			Debug.LogError("error");
		}

		float totalPoint = weatherTableByStage[stage].fine +
					 weatherTableByStage[stage].cloud +
					 weatherTableByStage[stage].rain +
					 weatherTableByStage[stage].thunder;

		float[] weatherGauge = new float[(int)WEATHER.WEATHER_MAX];
		weatherGauge[0] = weatherTableByStage[stage].fine;
		weatherGauge[1] = weatherTableByStage[stage].cloud;
		weatherGauge[2] = weatherTableByStage[stage].rain;
		weatherGauge[3] = weatherTableByStage[stage].thunder;

		float curPoint = 0;
		float randomPoint = Random.Range( 0.0f, totalPoint );

		// Walks the cumulative weights until the roll falls inside one. With fine 5, cloud 3, rain
		// 1 and thunder 1 the total is 10, and a roll of 6.5 passes fine (5) and stops at cloud
		// (8). If every weight is 0, the roll is 0 and fine is chosen.
		for( float i = 0; i < (float)WEATHER.WEATHER_MAX; i++ )
		{
			curPoint += weatherGauge[(int)i];

			if( randomPoint <= curPoint )
			{
				weatherIndex = (WEATHER)i;
				break;
			}
		}

		// Enum order maps directly to the backGroundList index.
		switch( weatherIndex )
		{
		case WEATHER.WEATHER_FINE:
			background = Instantiate( backGroundList[0], spawnPosition, Quaternion.identity ) as GameObject;
			break;

		case WEATHER.WEATHER_CLOUD:
			background = Instantiate( backGroundList[1], spawnPosition, Quaternion.identity ) as GameObject;
			break;

		case WEATHER.WEATHER_RAIN:
			background = Instantiate( backGroundList[2], spawnPosition, Quaternion.identity ) as GameObject;
			break;

		case WEATHER.WEATHER_THUNDER:
			background = Instantiate( backGroundList[3], spawnPosition, Quaternion.identity ) as GameObject;
			break;
		}

		StatisticsManager.Instance.AddWeatherPlayCount(weatherIndex);
		Debug.Log( weatherIndex );
	}

	public WEATHER GetWeather()
	{
		return weatherIndex;
	}

	/// <summary>
	/// Forces a weather without a draw and spawns its background. Unlike DetermineWeater, it
	/// neither destroys an earlier background nor updates statistics.
	/// </summary>
	public void SetWeather(WEATHER type)
	{
		weatherIndex = type;

		switch( weatherIndex )
		{
		case WEATHER.WEATHER_FINE:
			background = Instantiate( backGroundList[0], spawnPosition, Quaternion.identity ) as GameObject;
			break;
			
		case WEATHER.WEATHER_CLOUD:
			background = Instantiate( backGroundList[1], spawnPosition, Quaternion.identity ) as GameObject;
			break;
			
		case WEATHER.WEATHER_RAIN:
			background = Instantiate( backGroundList[2], spawnPosition, Quaternion.identity ) as GameObject;
			break;
			
		case WEATHER.WEATHER_THUNDER:
			background = Instantiate( backGroundList[3], spawnPosition, Quaternion.identity ) as GameObject;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void EnvironmentSoundStart()
	{
		// Fine picks one of two ambient tracks with equal odds. Rain and thunder share the rain
		// track.
		switch( weatherIndex )
		{
		case WEATHER.WEATHER_FINE:
		{
			int roll = Random.Range(0, 100);
			if(roll<50)
			{
				GameManager.Instance.GetSoundManager().PlayEnvironment( SoundManager.ENVIRONMENT_SOUND_TYPE.FINE );
			}
			else
			{
				GameManager.Instance.GetSoundManager().PlayEnvironment( SoundManager.ENVIRONMENT_SOUND_TYPE.FINE_2);
			}
		}
		break;
		
		case WEATHER.WEATHER_CLOUD:
			GameManager.Instance.GetSoundManager().PlayEnvironment( SoundManager.ENVIRONMENT_SOUND_TYPE.CLOUD );
			break;
			
		case WEATHER.WEATHER_RAIN:
		case WEATHER.WEATHER_THUNDER:
			GameManager.Instance.GetSoundManager().PlayEnvironment( SoundManager.ENVIRONMENT_SOUND_TYPE.RAIN );
			break;
		}
	}

	public void EnvironmentSoundStop()
	{
		GameManager.Instance.GetSoundManager().StopEnvironment();
	}


}
