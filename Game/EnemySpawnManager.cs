/*
 * Spawns flies while drying runs, skipping stage 0 and waiting until drying has started and ei
 * changes are complete. Time builds up only while those conditions hold; once it passes checkTime
 * and fewer than limitSpawnCount flies exist, the timer resets and a weather-dependent roll
 * decides on a spawn. The live fly count also raises the musikui chance in EiSpawnManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawnManager : MonoBehaviour {

    public GameObject[] enemyPrefabs;

    List<GameObject> enemyList;

    private float curTime;
    public float checkTime = 10.0f;

    public float thunderAppearProbablity;
    public float fineAppearProbablity = 0.7f;
    public float cloudAppearProbablity = 0.5f;
    public float rainAppearProbablity = 0.3f;
    public int limitSpawnCount = 3;

    void Awake()
    {
        GameManager.Instance.SetEnemySpawnManager(this);

        enemyList = new List<GameObject>();
    }

    // Use this for initialization
    void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (GameManager.Instance.GetStage() == BoatItem.BOAT_ITEM.STAGE_0)
        {
            return;
        }

        if (!GameManager.Instance.IsDryStart() || !GameManager.Instance.GetTimeManager().IsChangeEiComplete())
        {
            return;
        }


        curTime += Time.deltaTime;

       
        float appearProbablity = 0;

        switch (GameManager.Instance.GetWeatherManager().GetWeather())
        {
            case WeatherManager.WEATHER.WEATHER_FINE: 
                appearProbablity = fineAppearProbablity;
                break;
            case WeatherManager.WEATHER.WEATHER_CLOUD: 
                appearProbablity = cloudAppearProbablity;
                break;
            case WeatherManager.WEATHER.WEATHER_RAIN: 
                appearProbablity = rainAppearProbablity;
                break;
            case WeatherManager.WEATHER.WEATHER_THUNDER: 
                appearProbablity = thunderAppearProbablity;
                break;
        }

        // At the spawn limit the timer keeps growing, so a roll comes on the first frame a fly is
        // released.
        if (curTime> checkTime 
            && limitSpawnCount > enemyList.Count)
        {
            curTime = 0.0f;
          
            int ret = Random.Range(0, 1001);
            Debug.Log("fly random");

            // The roll is an integer from 0 to 1000; a probability of 0.7 gives threshold 700, so
            // 700 of the 1001 values spawn.
            if (ret < 1000.0f* appearProbablity)
            {
                CreateEnemy();
            }
        }
    }

    public void CreateEnemy()
    {
        //위치 화면 왼쪽에서 스폰
        Vector3 spawnPosition = new Vector3(-20.0f, -30.0f, 0);
        spawnPosition = GameManager.Instance.GetMainCamera().ScreenToWorldPoint(spawnPosition);
        spawnPosition.z = 0;

        // Every fly uses the first prefab.
        GameObject newEnemy = Instantiate(enemyPrefabs[0], spawnPosition, Quaternion.identity) as GameObject;

        newEnemy.GetComponent<FlyObject>().Init(this);

        enemyList.Add(newEnemy);
    }

    public void ReleaseEnemy(GameObject _ob)
    {
        // Removing the fly from the list frees a slot under limitSpawnCount.
        enemyList.Remove(_ob);
        Destroy(_ob);
    }

    public void Reset()
    {
        foreach (GameObject enemyOb in enemyList)
        {
            Destroy(enemyOb);
        }

        enemyList.Clear();
    }

    public int GetFlyCount()
    {
        return enemyList.Count;
    }
}
