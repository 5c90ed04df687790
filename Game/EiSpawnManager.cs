/*
 * Lays out ei objects hanging from pegs on one or two lines and keeps the live list of them,
 * replacing objects with changed, bad or musikui variants when asked. DisposeEiObject(item,
 * rareEiCount) builds a stage from level-weighted tables, and DisposeEiObject(list) rebuilds a
 * saved layout; both call Clear first. A replacement is instantiated at the old object's position,
 * inherits its state, is pointed back at this manager, fades in and joins eiObjectList. Pegs are
 * tracked per line for line and last-peg queries, and ReleaseEi ends drying through
 * GameManager.DryFinish once no ei objects remain.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One candidate prefab for a stage. AppearProbablityTable is indexed by the ExpManager level and
/// holds relative weights that are summed with the other candidates' weights, not percentages.
/// </summary>
[System.Serializable]
public class EiAppearTable {

    public GameObject prefab;
    public float[] AppearProbablityTable;
}

/// <summary>
/// Layout for one stage. eiCount is the number of pegs per line, so a double-line stage gets twice
/// that many; rareEiPrefab fills the first rareEiCount slots, counted across both lines.
/// </summary>
[System.Serializable]
public class StageAppearTable {

    public EiAppearTable[] appearEi;
    public int eiCount;
    public bool bDoubleLine;
    public GameObject rareEiPrefab;
}

public class EiSpawnManager : MonoBehaviour {

    public GameObject startPoint;
    public GameObject endPoint;
    public GameObject startPoint2;
    public GameObject endPoint2;
    public GameObject eiBoxPoint;
    public GameObject eiBoxEntrancePoint;
    public GameObject PegPrefab;
    public GameObject[] washingLineObject;

    public int[] eiChangeTimeTable;
    public GameObject badEiPrefab;
    public GameObject musikuiPrefab;

    /// <summary>
    /// STAGE_0 to STAGE_4 read entries 0 to 4.
    /// </summary>
    public StageAppearTable[] stageInfomation;

    /// <summary>
    /// Live ei objects, replacements included; in this class only ReleaseEi and Clear take entries
    /// out.
    /// </summary>
    List<GameObject> eiObjectList;
    /// <summary>
    /// Pegs of each line. Clear leaves these alone; only Reset and ReleasePeg remove pegs from
    /// them.
    /// </summary>
    List<GameObject> firstLineObjectList;
    List<GameObject> secondLineObjectList;

    /// <summary>
    /// Change table used on stage 4 while the RECIPE item remains; entry 0 takes whatever share of
    /// 100 the other entries leave.
    /// </summary>
    public EiChangeInfomation[] shokuninEiChangeInfo;

    public float lastEvolutionProb = 0.1f;

    public float eiDropProbablity = 0.05f;
    public float musikuiProbablity = 0.2f;

	// Use this for initialization
	void Start () {
        // The lists are created in Start rather than Awake, so the other methods of this manager
        // need Start to have run.
        GameManager.Instance.SetEiSpawnManager(this);

        eiObjectList = new List<GameObject>();

        firstLineObjectList = new List<GameObject>();
        secondLineObjectList = new List<GameObject>();	
	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Rolls a percent and picks one entry of shokuninEiChangeInfo; entries 1 and up have level-
    /// and weather-dependent chances and entry 0 gets the rest. Example: entries 1 and 2 give 10
    /// and 5, so entry 0 covers rolls up to 85, entry 1 up to 95 and entry 2 up to 100; a roll of
    /// 90 picks entry 1. Returns false without spawning when the chances above entry 0 add up to
    /// more than 100 or no entry is picked.
    /// </summary>
    private bool ChangeShokuninEi(GameObject eiObject)
    {
        WeatherManager.WEATHER myWeather = GameManager.Instance.GetWeatherManager().GetWeather();
        int curLevel = GameManager.Instance.GetExpManager().GetLevel();

        float shokuninEiChange = 0.0f;
        for (int i = 1; i < shokuninEiChangeInfo.Length; i++)
        {
            shokuninEiChange += shokuninEiChangeInfo[i].GetProbablity(curLevel, myWeather);
        }

        if (shokuninEiChange > 100.0f)
        {
            Debug.LogError("changeEiObject Error. please check Probablity.");
            return false;
        }

        // Unity's float Random.Range includes both ends, so the roll lies in [0, 100].
        float ret = Random.Range(0.0f, 100.0f);

        float prob = 0.0f;
        EiChangeInfomation changeEi = null;
        for (int i = 0; i < shokuninEiChangeInfo.Length; i++)
        {
            if (i == 0)
            {
                prob = 100.0f - shokuninEiChange;
            }
            else
            {
                prob += shokuninEiChangeInfo[i].GetProbablity(curLevel, myWeather);
            }

            if (ret <= prob)
            {
                changeEi = shokuninEiChangeInfo[i];
                break;
            }
        }

        if (changeEi != null)
        {
            // The new object takes over the old one's state through InheritEi with false as its
            // second argument, where the bad and musikui replacements pass true.
            GameObject newEi = Instantiate(changeEi.eiPrefab, eiObject.transform.position, Quaternion.identity) as GameObject;
            newEi.GetComponent<EiObject>().InheritEi(eiObject.GetComponent<EiObject>(), false);
            newEi.GetComponent<EiObject>().SetManager(this);
            newEi.GetComponent<EiObject>().FadeIn();

            eiObjectList.Add(newEi);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Spawns the replacement for an ei object and returns true only when one was spawned. For
    /// non-rare objects two stage items override the object's own table: on stage 3 with
    /// SIBIRE_NOROI remaining a change always happens, and on stage 4 with RECIPE remaining the
    /// shared shokunin table is rolled. Otherwise the object's own eiChangeInfo is rolled the same
    /// way as in ChangeShokuninEi.
    /// </summary>
    public bool ChangeEiObject(GameObject eiObject)
    {
        if (GameManager.Instance.GetStage() == BoatItem.BOAT_ITEM.STAGE_3
            && DataManager.Instance.IsRemainItem(CookItem.COOKITEM.SIBIRE_NOROI)
            && eiObject.GetComponent<EiObject>().bRareEi == false)
        {
            GameObject changedEi = GameManager.Instance.GetEiPrefabsManager().GetEiPrefabs(EiObject.EI_INDEX.SIBIREGAWAKI);

            // Weather sets the percent chance of KANDEN instead of SIBIREGAWAKI: 1 fine, 2 cloud,
            // 3 rain, 10 thunder, and 1 for any other weather. A roll of 2.5 gives KANDEN only in
            // rain and thunder.
            float noroiRet = Random.Range(0, 100.0f);
            float changeProb = 1.0f;
            if (GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_FINE)
            {
                changeProb = 1.0f;
            }
            else if (GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_CLOUD)
            {
                changeProb = 2.0f;
            }
            else if (GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_RAIN)
            {
                changeProb = 3.0f;
            }
            else if (GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_THUNDER)
            {
                changeProb = 10.0f;
            }

            if (noroiRet <= changeProb)
            {
                changedEi = GameManager.Instance.GetEiPrefabsManager().GetEiPrefabs(EiObject.EI_INDEX.KANDEN);
            }

            GameObject newEi = Instantiate(changedEi, eiObject.transform.position, Quaternion.identity) as GameObject;
            newEi.GetComponent<EiObject>().InheritEi(eiObject.GetComponent<EiObject>(), false);
            newEi.GetComponent<EiObject>().SetManager(this);
            newEi.GetComponent<EiObject>().FadeIn();

            eiObjectList.Add(newEi);

            return true;
        }
        else if (GameManager.Instance.GetStage() == BoatItem.BOAT_ITEM.STAGE_4
            && DataManager.Instance.IsRemainItem(CookItem.COOKITEM.RECIPE)
            && eiObject.GetComponent<EiObject>().bRareEi == false)
        {
            return ChangeShokuninEi(eiObject);
        }

        // Entry 0 of the object's table is the remainder case, as in ChangeShokuninEi; an empty
        // table picks nothing and the method returns false.
        EiChangeInfomation[] changeSet = eiObject.GetComponent<EiObject>().eiChangeInfo;

        WeatherManager.WEATHER myWeather = GameManager.Instance.GetWeatherManager().GetWeather();
        int curLevel = GameManager.Instance.GetExpManager().GetLevel();

        float eiChangeTotal = 0.0f;
        for (int i = 1; i < changeSet.Length; i++)
        {
            eiChangeTotal += changeSet[i].GetProbablity(curLevel, myWeather);
        }

        if (eiChangeTotal > 100.0f)
        {
            Debug.LogError("changeEiObject Error. please check Probablity.");
            return false;
        }

        float ret = Random.Range(0.0f, 100.0f);
        
        float prob = 0.0f;
        EiChangeInfomation changeEi = null;
        for (int i = 0; i < changeSet.Length; i++)
        {
            if (i == 0)
            {
                prob = 100.0f - eiChangeTotal;
            }
            else
            {
                prob += changeSet[i].GetProbablity(curLevel, myWeather);
            }

            if (ret <= prob)
            {
                changeEi = changeSet[i];
                break;
            }
        }

        if (changeEi != null)
        {
            GameObject newEi = Instantiate(changeEi.eiPrefab, eiObject.transform.position, Quaternion.identity) as GameObject;
            newEi.GetComponent<EiObject>().InheritEi(eiObject.GetComponent<EiObject>(), false);
            newEi.GetComponent<EiObject>().SetManager(this);
            newEi.GetComponent<EiObject>().FadeIn();

            eiObjectList.Add(newEi);
            return true;
        }

        return false;
    }

    public List<GameObject> GetEiList()
    {
        return eiObjectList;
    }

    /// <summary>
    /// Collects every changed ei that has not yet fallen into the box, and plays the coin sound
    /// once per call when at least one was collected, not once per object.
    /// </summary>
    public void AutoCollect()
    {
        bool bFeedback = false;
        foreach (GameObject eiOb in eiObjectList)
        {
            EiObject myEi = eiOb.GetComponent<EiObject>();

            if (myEi.IsChangedEi() && !myEi.IsFallInBox())
            {
                myEi.CollectEi(true, Vector3.zero);
                bFeedback = true;
            }
        }

        if (bFeedback)
        {
            GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_GAIN_COIN);
        }
    }

    /// <summary>
    /// Passes the flag on to every live ei object.
    /// </summary>
    public void LookAtFallinBox(bool bEnable)
    {
        foreach (GameObject eiOb in eiObjectList)
        {
            EiObject myEi = eiOb.GetComponent<EiObject>();
            myEi.VirtualFallInBox(bEnable);
        }
    }

    /// <summary>
    /// True as soon as any live ei object reports a change; false for an empty list.
    /// </summary>
    public bool IsChangeEi()
    {
        foreach (GameObject eiOb in eiObjectList)
        {
            EiObject myEi = eiOb.GetComponent<EiObject>();

            if (myEi.IsChangedEi())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Replaces the given object with a musikui one without any roll, inheriting with true like
    /// ChangeBadEiObject.
    /// </summary>
    public void ChangeMusikuiObject(GameObject eiObject)
    {
        GameObject newEi = Instantiate(musikuiPrefab, eiObject.transform.position, Quaternion.identity) as GameObject;
        newEi.GetComponent<EiObject>().InheritEi(eiObject.GetComponent<EiObject>(), true);
        newEi.GetComponent<EiObject>().SetManager(this);
        newEi.GetComponent<EiObject>().FadeIn();

        eiObjectList.Add(newEi);
    }

    /// <summary>
    /// Replaces the given object with badEiPrefab, or with musikuiPrefab on a roll whose chance
    /// grows with the fly count. The roll is an integer from 0 to 1000 and must be below 1000 ×
    /// musikuiProbablity × (flies + 1), with the probability doubled in fine weather. Example: 0.2
    /// and one fly in fine weather give 1000 × 0.4 × 2 = 800, so rolls 0 to 799 pick musikui; a
    /// threshold of 1001 or more makes it certain.
    /// </summary>
    public void ChangeBadEiObject(GameObject eiObject)
    {
        int ret = Random.Range(0, 1001);

        GameObject selectPrefab = badEiPrefab;
        float flyCount = (float)GameManager.Instance.GetEnemySpawnManager().GetFlyCount() + 1.0f;
        float musikuiSpawnProb = musikuiProbablity;
        if (GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_FINE)
        {
            musikuiSpawnProb = musikuiProbablity * 2.0f;
        }

        // Rain and thunder keep badEiPrefab whatever the roll.
        if (GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_RAIN
            || GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_THUNDER)
        {

        }
        else
        {
            if (ret < 1000.0f * musikuiSpawnProb * flyCount)
            {
                selectPrefab = musikuiPrefab;
            }
        }

        GameObject newEi = Instantiate(selectPrefab, eiObject.transform.position, Quaternion.identity) as GameObject;
        newEi.GetComponent<EiObject>().InheritEi(eiObject.GetComponent<EiObject>(), true);
        newEi.GetComponent<EiObject>().SetManager(this);
        newEi.GetComponent<EiObject>().FadeIn();

        eiObjectList.Add(newEi);
    }

    /// <summary>
    /// Builds a fresh stage: clears current ei objects, spaces eiCount pegs evenly from startPoint
    /// to endPoint (and from startPoint2 to endPoint2 on double-line stages), hangs one ei under
    /// each peg, then spends rareEiCount tickets and saves the start state for continue. Items
    /// other than STAGE_0 to STAGE_4 fall back to stageInfomation[0].
    /// </summary>
    public void DisposeEiObject(BoatItem.BOAT_ITEM item, int rareEiCount)
    {
        Debug.Log(item);

        StageAppearTable curStageInfomation = stageInfomation[0];
        switch (item)
        {
            case BoatItem.BOAT_ITEM.STAGE_0: 
                curStageInfomation = stageInfomation[0];
                break;
            case BoatItem.BOAT_ITEM.STAGE_1: 
                curStageInfomation = stageInfomation[1];
                break;
            case BoatItem.BOAT_ITEM.STAGE_2: 
                curStageInfomation = stageInfomation[2];
                break;
            case BoatItem.BOAT_ITEM.STAGE_3: 
                curStageInfomation = stageInfomation[3];
                break;
            case BoatItem.BOAT_ITEM.STAGE_4: 
                curStageInfomation = stageInfomation[4];
                break;
        }

        // Clear destroys old ei objects and hides the lines but leaves pegs; only Reset empties
        // the peg lists.
        Clear();
        int rareCount = 0;

        int ingameIndex = 0;
        int eiCount = curStageInfomation.eiCount;
        // Dividing by eiCount + 1 keeps pegs off both end points. Example: eiCount 4 gives step
        // 0.2, so pegs sit at 20, 40, 60 and 80 percent of the way from startPoint to endPoint.
        float step = 1.0f / (float)(eiCount + 1);
        for (int i = 1; i < eiCount + 1; i++)
        {
            Vector3 newPosition = startPoint.transform.position * (1.0f - step * i) + endPoint.transform.position * step * i;
            // Each peg sits 0.1 further along z than the one before, so pegs on a line never share
            // a depth.
            newPosition.z += i * 0.1f;

            Vector3 newEiPosition = newPosition;
            GameObject NewObject = Instantiate(PegPrefab, newPosition, Quaternion.identity) as GameObject;
            firstLineObjectList.Add(NewObject);

            GameObject newEiObject = null;
            // rareCount is shared by both lines, so rare eis take line one's first slots and reach
            // line two only when rareEiCount exceeds eiCount.
            if (rareCount < rareEiCount)
            {
                newEiObject = Instantiate(curStageInfomation.rareEiPrefab, newEiPosition, Quaternion.identity) as GameObject;
                rareCount++;
            }
            else
            {
                newEiObject = Instantiate(RandomPickStageEi(curStageInfomation), newEiPosition, Quaternion.identity) as GameObject;
            }

            // The ei is parented to its peg and placed 40 units below it in the peg's local space;
            // the local z reuses the peg's world z value.
            newEiObject.transform.parent = NewObject.transform;
            newEiObject.transform.localScale = Vector3.one;

            newEiPosition = Vector3.down * 40.0f;
            newEiPosition.z = newPosition.z;

            newEiObject.transform.localPosition = newEiPosition;

            EiObject myEi = newEiObject.GetComponent<EiObject>();
            myEi.ConnectPeg(NewObject);
            // ingameIndex keeps counting across both lines, so line two starts at eiCount.
            myEi.SetIngameIndex(ingameIndex++);
            myEi.SetManager(this);
            // Fresh objects choose their change time here, while a restored layout sets it from
            // saved data instead.
            myEi.DeterminChangeTime();

            eiObjectList.Add(newEiObject);
        }

        washingLineObject[0].SetActive(true);

        // Single-line stages use their tickets and save for continue here, before returning.
        if (!curStageInfomation.bDoubleLine)
        {
            DataManager.Instance.DecreaseTicket(rareEiCount);
            ContinueManager.Instance.SaveAtGameStart();
            return;
        }

        for (int i = 1; i < eiCount + 1; i++)
        {
            Vector3 newPosition = startPoint2.transform.position * (1.0f - step * i) + endPoint2.transform.position * step * i;
            // The extra 1.0 on z moves second-line pegs off the depths used by first-line pegs
            // with the same i.
            newPosition.z += i * 0.1f + 1.0f;

            Vector3 newEiPosition = newPosition;
            GameObject NewObject = Instantiate(PegPrefab, newPosition, Quaternion.identity) as GameObject;
            secondLineObjectList.Add(NewObject);


            GameObject newEiObject = null;
            if (rareCount < rareEiCount)
            {
                newEiObject = Instantiate(curStageInfomation.rareEiPrefab, newEiPosition, Quaternion.identity) as GameObject;
                rareCount++;
            }
            else
            {
                newEiObject = Instantiate(RandomPickStageEi(curStageInfomation), newEiPosition, Quaternion.identity) as GameObject;
            }

            newEiObject.transform.parent = NewObject.transform;
            newEiObject.transform.localScale = Vector3.one;

            newEiPosition = Vector3.down * 40.0f;
            newEiPosition.z = newPosition.z;

            newEiObject.transform.localPosition = newEiPosition;

            EiObject myEi = newEiObject.GetComponent<EiObject>();
            myEi.ConnectPeg(NewObject);
            myEi.SetIngameIndex(ingameIndex++);
            myEi.SetManager(this);
            myEi.DeterminChangeTime();

            eiObjectList.Add(newEiObject);
        }

        washingLineObject[1].SetActive(true);

        DataManager.Instance.DecreaseTicket(rareEiCount);
        ContinueManager.Instance.SaveAtGameStart();
    }

    /// <summary>
    /// Weighted pick of a prefab from the stage's appearEi, each candidate weighted by its table
    /// entry for the current level. The first loop sums the weights; the second adds them again
    /// until the running sum reaches the roll. Example: weights 5 and 10 give a total of 15, and a
    /// roll of 7 passes the first (5) and stops at the second (15).
    /// </summary>
    private GameObject RandomPickStageEi(StageAppearTable stageinfo)
    {
        int curLevel = GameManager.Instance.GetExpManager().GetLevel();
        float prob = 0.0f;
        foreach (EiAppearTable eiProb in stageinfo.appearEi)
        {
            // Each table is clamped on its own, so one short table does not lower the level read
            // from the others.
            int level = curLevel;
            if (level >= eiProb.AppearProbablityTable.Length)
            {
                level = eiProb.AppearProbablityTable.Length - 1;
            }

            prob += eiProb.AppearProbablityTable[level];
        }

        float ret = Random.Range(0.0f, prob);
        GameObject resultPrefab = null;
        float resultProb = 0.0f;

        foreach (EiAppearTable eiProb in stageinfo.appearEi)
        {
            int level = curLevel;
            if (level >= eiProb.AppearProbablityTable.Length)
            {
                level = eiProb.AppearProbablityTable.Length - 1;
            }

            resultProb += eiProb.AppearProbablityTable[level];

            // With >= a roll of exactly 0 picks the first candidate even if its weight is 0.
            if (resultProb >= ret)
            {
                resultPrefab = eiProb.prefab;
                break;
            }
        }

        return resultPrefab;
    }

    /// <summary>
    /// Rebuilds a saved layout from EiObjectParam entries in order, half of them rounded down on
    /// line one and the rest on line two. Every entry gets a peg, but only entries with bShow get
    /// an ei object, so hidden entries leave bare pegs. Each object gets its saved change times and
    /// changed flag, its list position as in-game index, and bad-ei marking for MUSIKUI and
    /// KOKUSARI. Unlike the stage overload it spends no tickets and makes no continue save.
    /// </summary>
    public void DisposeEiObject(List<EiObjectParam> eiInfoList)
    {
        Clear();
        Debug.Log(eiInfoList.Count);
        // Example: 9 entries give 4 on line one and 5 on line two.
        int eiCount = (int)((float)eiInfoList.Count * 0.5f);

        Debug.Log(eiCount);
        float step = 1.0f / (float)(eiCount + 1);
        int eiIndex = 0;
        for (int i = 1; i < eiCount + 1; i++)
        {
            Vector3 newPosition = startPoint.transform.position * (1.0f - step * i) + endPoint.transform.position * step * i;
            newPosition.z += i * 0.1f;

            Vector3 newEiPosition = newPosition;
            GameObject NewObject = Instantiate(PegPrefab, newPosition, Quaternion.identity) as GameObject;
            firstLineObjectList.Add(NewObject);

            GameObject newEiObject = null;
            if (eiInfoList[eiIndex].bShow)
            {
                Debug.Log(eiInfoList[eiIndex].index);
                GameObject targetEi = GameManager.Instance.GetEiPrefabsManager().GetEiPrefabs(eiInfoList[eiIndex].index);

                newEiObject = Instantiate(targetEi, newEiPosition, Quaternion.identity) as GameObject;

                newEiObject.transform.parent = NewObject.transform;
                newEiObject.transform.localScale = Vector3.one;

                newEiPosition = Vector3.down * 40.0f;
                newEiPosition.z = newPosition.z;

                newEiObject.transform.localPosition = newEiPosition;

                EiObject myEi = newEiObject.GetComponent<EiObject>();
                myEi.ConnectPeg(NewObject);
                if(eiInfoList[eiIndex].index == EiObject.EI_INDEX.MUSIKUI
                    || eiInfoList[eiIndex].index == EiObject.EI_INDEX.KOKUSARI)
                {
                    myEi.SetBadEi();
                }
                myEi.SetContinueData(eiInfoList[eiIndex].myChangeTimeSecond, eiInfoList[eiIndex].changeBadEiTime, eiInfoList[eiIndex].bChanged);
                myEi.SetIngameIndex(eiIndex);
                myEi.SetManager(this);

                eiObjectList.Add(newEiObject);        
            }

            // eiIndex advances for hidden entries too, so in-game indexes stay aligned with the
            // saved list.
            eiIndex++;
        }

        washingLineObject[0].SetActive(true);

        // Remaining entries, which may be one more than the first line held; spacing still uses
        // the first line's step.
        eiCount = eiInfoList.Count - eiIndex;

        // With 9 entries and step 0.2, the fifth peg of line two lands at fraction 1.0, on
        // endPoint2 itself.
        for (int i = 1; i < eiCount + 1; i++)
        {
            Vector3 newPosition = startPoint2.transform.position * (1.0f - step * i) + endPoint2.transform.position * step * i;
            newPosition.z += i * 0.1f + 1.0f;

            Vector3 newEiPosition = newPosition;
            GameObject NewObject = Instantiate(PegPrefab, newPosition, Quaternion.identity) as GameObject;
            secondLineObjectList.Add(NewObject);

            GameObject newEiObject = null;
            if (eiInfoList[eiIndex].bShow)
            {
                GameObject targetEi = GameManager.Instance.GetEiPrefabsManager().GetEiPrefabs(eiInfoList[eiIndex].index);

                newEiObject = Instantiate(targetEi, newEiPosition, Quaternion.identity) as GameObject;

                newEiObject.transform.parent = NewObject.transform;
                newEiObject.transform.localScale = Vector3.one;

                newEiPosition = Vector3.down * 40.0f;
                newEiPosition.z = newPosition.z;

                newEiObject.transform.localPosition = newEiPosition;

                EiObject myEi = newEiObject.GetComponent<EiObject>();
                myEi.ConnectPeg(NewObject);
                myEi.SetContinueData(eiInfoList[eiIndex].myChangeTimeSecond, eiInfoList[eiIndex].changeBadEiTime, eiInfoList[eiIndex].bChanged);
                myEi.SetIngameIndex(eiIndex);
                myEi.SetManager(this);

                if (eiInfoList[eiIndex].index == EiObject.EI_INDEX.MUSIKUI
                    || eiInfoList[eiIndex].index == EiObject.EI_INDEX.KOKUSARI)
                {
                    myEi.SetBadEi();
                }

                eiObjectList.Add(newEiObject);
            }

            eiIndex++;
        }

        // Both lines are shown whatever the entry counts.
        washingLineObject[1].SetActive(true);
    }

    /// <summary>
    /// Destroys every live ei object, hides every line and empties eiObjectList; pegs are left for
    /// Reset. Unlike ReleaseEi emptying the list, it does not call DryFinish.
    /// </summary>
    public void Clear()
    {
        foreach (GameObject eiOb in eiObjectList)
        {
            Destroy(eiOb);
        }

        foreach (GameObject nakasenOb in washingLineObject)
        {
            nakasenOb.SetActive(false);
        }

        eiObjectList.Clear();
    }

    /// <summary>
    /// Destroys pegs and empties the peg lists.
    /// </summary>
    public void Reset()
    {
        foreach (GameObject pegOb in firstLineObjectList)
        {
            Destroy(pegOb);
        }

        foreach (GameObject pegOb in secondLineObjectList)
        {
            Destroy(pegOb);
        }

        firstLineObjectList.Clear();
        secondLineObjectList.Clear();
    }

    /// <summary>
    /// Integer Random.Range excludes its maximum, so the index is valid whenever the list is
    /// non-empty; an empty list returns Vector3.zero.
    /// </summary>
    public Vector3 GetRandomEiPosition()
    {
        int ret = Random.Range(0, eiObjectList.Count);
         
        if(eiObjectList.Count != 0)
        {
            return eiObjectList[ret].transform.position;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Same pick as GetRandomEiPosition, returning null for an empty list.
    /// </summary>
    public GameObject GetRandomEiObject()
    {
        int ret = Random.Range(0, eiObjectList.Count);

        if (eiObjectList.Count != 0)
        {
            return eiObjectList[ret];
        }

        return null;
    }

    /// <summary>
    /// Given a peg, returns 1 or 2 for its line, or 0 when neither list holds it, as after
    /// ReleasePeg.
    /// </summary>
    public int GetLineNumber(GameObject _ob)
    {
        if(firstLineObjectList.Contains(_ob))
        {
            return 1;
        }
        else if(secondLineObjectList.Contains(_ob))
        {
            return 2;
        }

        return 0;
    }

    /// <summary>
    /// Removes the peg from whichever line holds it without destroying it.
    /// </summary>
    public void ReleasePeg(GameObject _ob)
    {
        if(firstLineObjectList.Contains(_ob))
        {
            firstLineObjectList.Remove(_ob);
        }

        if(secondLineObjectList.Contains(_ob))
        {
            secondLineObjectList.Remove(_ob);
        }
    }

    /// <summary>
    /// True when the peg is the only one still tracked on its line.
    /// </summary>
    public bool IsLastEiObject(GameObject _ob)
    {
        if (firstLineObjectList.Contains(_ob) && firstLineObjectList.Count == 1)
        {
            return true;
        }
        else if (secondLineObjectList.Contains(_ob) && secondLineObjectList.Count == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes and destroys one ei object; when that empties the list, hides the lines and ends
    /// drying through GameManager.DryFinish. Replacements sit in the same list, so DryFinish waits
    /// until they are released too.
    /// </summary>
    public void ReleaseEi(GameObject removeOb)
    {
        eiObjectList.Remove(removeOb);
        Destroy(removeOb);

        if (eiObjectList.Count == 0)
        {
            foreach (GameObject nakasenOb in washingLineObject)
            {
                nakasenOb.SetActive(false);
            }

            Debug.Log("dryfinish");
            GameManager.Instance.DryFinish();
        }
    }

    /// <summary>
    /// Asks the parent peg of a random ei to drop it, counting the drop in the statistics only when
    /// DropChildEi reports success.
    /// </summary>
    public void RandomDropEi()
    {
        int ret = Random.Range(0, eiObjectList.Count);
        if (eiObjectList[ret].GetComponent<EiObject>().GetParentPeg().GetComponent<PegObject>().DropChildEi())
        {
            StatisticsManager.Instance.AddDropEiCount();
        }
    }
}
