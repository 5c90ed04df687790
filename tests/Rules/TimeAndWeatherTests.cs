// TimeManager (dry time by stage and weather, warp) and WeatherManager (weighted pick) rules.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TimeManagerTests : GameTest
{
    /// <summary>
    /// Builds one table row of per-weather seconds.
    /// </summary>
    static TimeTableWeather Row(int fine, int cloud, int rain, int thunder)
    {
        TimeTableWeather t = new TimeTableWeather();
        t.fine = fine;
        t.cloud = cloud;
        t.rain = rain;
        t.thunder = thunder;
        return t;
    }

    /// <summary>
    /// Five identical rows, so every stage and every weather give the same dry time.
    /// </summary>
    static TimeTableWeather[] Flat(int seconds)
    {
        TimeTableWeather[] table = new TimeTableWeather[5];
        for (int i = 0; i < table.Length; i++) table[i] = Row(seconds, seconds, seconds, seconds);
        return table;
    }

    [Fact]
    public void DryTimeComesFromTheStageAndTheWeather()
    {
        ToQuietLobby();
        TimeManager time = GameManager.Instance.GetTimeManager();
        WeatherManager weather = GameManager.Instance.GetWeatherManager();
        // Judging by the assertions, STAGE_1 reads table index 1, for example 100 for fine.
        // STAGE_2 reads index 2 with the weather still thunder, which gives 8.
        time.timeTableBySecond = new[] { Row(1, 2, 3, 4), Row(100, 200, 300, 400), Row(5, 6, 7, 8) };

        GameManager.Instance.SetStage(BoatItem.BOAT_ITEM.STAGE_1, 0);
        weather.SetWeather(WeatherManager.WEATHER.WEATHER_FINE);
        Assert.Equal(100, time.GetDryTime());
        weather.SetWeather(WeatherManager.WEATHER.WEATHER_CLOUD);
        Assert.Equal(200, time.GetDryTime());
        weather.SetWeather(WeatherManager.WEATHER.WEATHER_RAIN);
        Assert.Equal(300, time.GetDryTime());
        weather.SetWeather(WeatherManager.WEATHER.WEATHER_THUNDER);
        Assert.Equal(400, time.GetDryTime());
        GameManager.Instance.SetStage(BoatItem.BOAT_ITEM.STAGE_2, 0);
        Assert.Equal(8, time.GetDryTime());
        time.bDebugMode = true;
        // In debug mode the dry time is 20 whatever the table holds.
        Assert.Equal(20, time.GetDryTime());
    }

    [Fact]
    public void WarpAddsAShareOfTheRemainingTimeOverFourSeconds()
    {
        ToQuietLobby();
        TimeManager time = GameManager.Instance.GetTimeManager();
        time.timeTableBySecond = Flat(1000);

        // A fan-like item already held on stage 2 warps half the time at the start.
        DataManager.Instance.AddItemCount(CookItem.COOKITEM.TENGUNO_UCHIWA, 1);
        StartDrying(BoatItem.BOAT_ITEM.STAGE_2);
        // On stage 2 the item held at the start adds half of 1000, which is 500.
        Assert.Equal(500, time.GetAddWarfTime());
        // Reset clears the added warp time to 0.
        time.Reset();
        Assert.Equal(0, time.GetAddWarfTime());

        DataManager.Instance.SetStartDryTime(DateTime.UtcNow.AddSeconds(-100));
        time.WarpTime(0.5f);                              // (1000 - 100) / 2
        Assert.Equal(450, time.GetAddWarfTime());
        // After 2 s the elapsed time is about 102 real seconds plus 450 × 2 / 4 = 225, which is
        // near 327.
        Step(2f);                                         // 450 / 4 a second
        Assert.InRange(time.GetElapseSecond(), 324.0, 330.0);
        // After 5 s the whole 450 has been added within 4 s, so the elapsed time is about 105 +
        // 450 = 555.
        Step(3f);
        Assert.InRange(time.GetElapseSecond(), 549.0, 556.0);
        Assert.False(time.IsChangeEiComplete());          // past three quarters of 1000
        // Moving the start time keeps the 450 of warp. 295 + 450 = 745 is below three quarters of
        // 1000 (750), and 305 + 450 = 755 is above it.
        DataManager.Instance.SetStartDryTime(DateTime.UtcNow.AddSeconds(-295));
        Assert.False(time.IsChangeEiComplete());          // 745
        DataManager.Instance.SetStartDryTime(DateTime.UtcNow.AddSeconds(-305));
        Assert.True(time.IsChangeEiComplete());           // 755
    }
}

public class WeatherManagerTests : GameTest
{
    static WeatherProbablity W(float fine, float cloud, float rain, float thunder)
    {
        WeatherProbablity w = new WeatherProbablity();
        w.fine = fine;
        w.cloud = cloud;
        w.rain = rain;
        w.thunder = thunder;
        return w;
    }

    [Fact]
    public void AWeightedPickOnTheRunningSumOfTheStageWeights()
    {
        ToQuietLobby();
        WeatherManager weather = GameManager.Instance.GetWeatherManager();
        // Stage 0 gives all its weight to rain. Stage 1 weighs fine, cloud, rain and thunder as 2
        // : 1 : 1 : 0, which sums to 4.
        weather.weatherTableByStage = new[] { W(0, 0, 5, 0), W(2, 1, 1, 0) };
        int rainBefore = StatisticsManager.Instance.GetWeatherPlayCount(WeatherManager.WEATHER.WEATHER_RAIN);

        for (int seed = 1; seed <= 30; seed++)
        {
            UnityEngine.Random.seed = seed;
            weather.DetermineWeater(0);
            Assert.Equal(WeatherManager.WEATHER.WEATHER_RAIN, weather.GetWeather());
        }
        // Each draw adds one to the drawn weather's play count, so 30 draws add 30 to rain.
        Assert.Equal(rainBefore + 30, StatisticsManager.Instance.GetWeatherPlayCount(WeatherManager.WEATHER.WEATHER_RAIN));

        // The roll on 0..4 against 2 / 3 / 4: a stage past the table uses its last row.
        for (int seed = 1; seed <= 60; seed++)
        {
            UnityEngine.Random.seed = seed;
            // Re-seeding before DetermineWeater makes it draw this same roll. For example, a roll
            // of 2.5 is above 2 and at most 3, so it expects cloud.
            float roll = UnityEngine.Random.Range(0.0f, 4.0f);
            WeatherManager.WEATHER expected = roll <= 2 ? WeatherManager.WEATHER.WEATHER_FINE
                : roll <= 3 ? WeatherManager.WEATHER.WEATHER_CLOUD : WeatherManager.WEATHER.WEATHER_RAIN;
            UnityEngine.Random.seed = seed;
            // Odd seeds use stage 7, which is past the two-row table and must fall back to the
            // last row.
            weather.DetermineWeater(seed % 2 == 0 ? 1 : 7);
            Assert.Equal(expected, weather.GetWeather());
        }

        Dictionary<WeatherManager.WEATHER, int> counts = new Dictionary<WeatherManager.WEATHER, int>();
        // With a fixed seed, 400 draws at 2 : 1 : 1 expect about 200, 100 and 100. The ranges
        // allow for spread, and a zero weight must never be drawn.
        UnityEngine.Random.seed = 99;
        for (int i = 0; i < 400; i++)
        {
            weather.DetermineWeater(1);
            WeatherManager.WEATHER w = weather.GetWeather();
            counts[w] = (counts.ContainsKey(w) ? counts[w] : 0) + 1;
        }
        Assert.InRange(counts[WeatherManager.WEATHER.WEATHER_FINE], 160, 240);
        Assert.InRange(counts[WeatherManager.WEATHER.WEATHER_CLOUD], 70, 130);
        Assert.InRange(counts[WeatherManager.WEATHER.WEATHER_RAIN], 70, 130);
        Assert.False(counts.ContainsKey(WeatherManager.WEATHER.WEATHER_THUNDER));

        // Each draw replaces the background with the drawn weather's.
        Step(Frame, Frame);
        int backgrounds = 0;
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (go != null && go.name.StartsWith("bg_"))
            {
                backgrounds++;
                // The one bg_ object's name starts with the name of the backGroundList entry
                // indexed by the last drawn weather.
                Assert.StartsWith(weather.backGroundList[(int)weather.GetWeather()].name, go.name);
            }
        }
        Assert.Equal(1, backgrounds);
    }
}
