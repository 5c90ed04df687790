/*
 * Serializable data that pairs a prefab with weather-dependent probabilities and a cooking-item
 * bonus. GetProbablity adds the bonus to the weight for the current weather only while DataManager
 * reports the item as remaining, and floors the result at zero.
 */
using UnityEngine;

[System.Serializable]
public class EiChangeInfomation
{
    public GameObject eiPrefab;
    public WeatherProbablity weatherProbablity;
    public CookInfomation cookInfo;

    /// <summary>
    /// Example: on a rain weather with rain = 5, and the item remaining with cookProbablity = -8,
    /// the sum is -3 and is returned as 0. A weather with no case starts from 0. userLevel is not
    /// read here.
    /// </summary>
    public float GetProbablity(int userLevel, WeatherManager.WEATHER weather)
    {
        float addProbablity = 0;

        // 現在の天気に加算
        switch (weather)
        {
            case WeatherManager.WEATHER.WEATHER_FINE:
                addProbablity = weatherProbablity.fine;
                break;

            case WeatherManager.WEATHER.WEATHER_CLOUD:
                addProbablity = weatherProbablity.cloud;
                break;
            case WeatherManager.WEATHER.WEATHER_RAIN:
                addProbablity = weatherProbablity.rain;
                break;
            case WeatherManager.WEATHER.WEATHER_THUNDER:
                addProbablity = weatherProbablity.thunder;
                break;
                
        }

        // レシピが残っていたら加算
        if (DataManager.Instance.IsRemainItem(cookInfo.cookItem))
        {
            addProbablity += cookInfo.cookProbablity;
        }

        // There is no upper bound, so the result can exceed 1 or 100, depending on the values set
        // in the inspector.
        if (addProbablity < 0)
            addProbablity = 0;

        return addProbablity;

    }

};

[System.Serializable]
public class CookInfomation
{
    /// <summary>
    /// The item checked with DataManager.IsRemainItem and the amount added while it remains. The
    /// amount may be negative.
    /// </summary>
    public CookItem.COOKITEM cookItem;
    public float cookProbablity;

};
