// MissionManager's rules: each check against its threshold, the points, and what is kept across launches.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Raises counters in StatisticsManager and DataManager and asks MissionManager about single
/// missions by id. It then uses the no-argument CheckMissionComplete, which records clears and
/// shows the new icon, and checks that both are kept across Relaunch. The first test checks each
/// threshold one step below it and then at it. The second checks what is saved and when a clear
/// stops being new.
/// </summary>
public class MissionManagerTests : GameTest
{
    [Fact]
    public void ChecksFollowTheirThresholds()
    {
        StatisticsManager stats = StatisticsManager.Instance;
        MissionManager missions = MissionManager.Instance;

        // 29 plays, one short of the 30 that mission 3 needs.
        for (int i = 0; i < 29; i++) stats.AddTotalPlayCount();
        Assert.False(missions.CheckMissionComplete(3));
        stats.AddTotalPlayCount();
        Assert.True(missions.CheckMissionComplete(3));      // 30 plays
        Assert.False(missions.CheckMissionComplete(15));    // 50 plays

        for (int i = 0; i < 10; i++) stats.AddWeatherPlayCount(WeatherManager.WEATHER.WEATHER_RAIN);
        Assert.False(missions.CheckMissionComplete(7));     // more than 10 rainy plays
        stats.AddWeatherPlayCount(WeatherManager.WEATHER.WEATHER_RAIN);
        Assert.True(missions.CheckMissionComplete(7));

        // SetLevel takes the zero-based level, so 3 is level 4 and 4 is level 5.
        DataManager.Instance.SetLevel(3);
        Assert.False(missions.CheckMissionComplete(12));    // level 5, counted one-based
        DataManager.Instance.SetLevel(4);
        Assert.True(missions.CheckMissionComplete(12));

        for (int i = 0; i < 29; i++) stats.AddEiCount(EiObject.EI_INDEX.HAJIMETENOEI);
        Assert.False(missions.CheckMissionComplete(4));     // 30 caught
        stats.AddEiCount(EiObject.EI_INDEX.HAJIMETENOEI);
        Assert.True(missions.CheckMissionComplete(4));

        Assert.False(missions.CheckMissionComplete(52));    // any social post
        stats.AddSocialCount();
        Assert.True(missions.CheckMissionComplete(52));

        Assert.False(missions.CheckMissionComplete(25));    // 3000 coins ever held
        // The balance ends at 500 and mission 25 still clears, so it counts coins ever held, not
        // the balance.
        DataManager.Instance.AddCoin(3000);
        DataManager.Instance.DecreaseCoin(2500);
        Assert.True(missions.CheckMissionComplete(25));

        Assert.False(missions.CheckMissionComplete(2));     // every stage-0 item bought once
        DataManager.Instance.AddItemCount(CookItem.COOKITEM.MIRIN, 1);
        Assert.False(missions.CheckMissionComplete(2));
        DataManager.Instance.AddItemCount(CookItem.COOKITEM.EIYOU_DRINK, 1);
        Assert.True(missions.CheckMissionComplete(2));

        // Points are the weights (times 10) of the missions that hold now.
        int expected = 0;
        // The seven missions cleared above; missions whose thresholds are not met add nothing.
        foreach (int m in new[] { 2, 3, 4, 7, 12, 25, 52 })
        {
            expected += missions.missionPoint[m] * 10;
        }
        Assert.Equal(expected, missions.GetMissionPoint());
    }

    [Fact]
    public void ClearsAreSavedAndNewOnesStayNewUntilAcknowledged()
    {
        StatisticsManager stats = StatisticsManager.Instance;
        // 30 plays and level 5 meet only missions 3 and 12 in this state.
        for (int i = 0; i < 30; i++) stats.AddTotalPlayCount();
        DataManager.Instance.SetLevel(4);

        MissionManager missions = MissionManager.Instance;
        GameObject icon = new GameObject("newIcon");
        icon.SetActive(false);
        missions.SetMissionNewIcon(icon);
        Assert.False(icon.activeSelf);
        Assert.False(missions.IsNewClearMission());

        // The no-argument check records clears in id order and turns the icon on.
        missions.CheckMissionComplete();
        Assert.True(icon.activeSelf);
        Assert.Equal(new List<int> { 3, 12 }, missions.GetMissionClearList());
        Assert.True(missions.IsNewClearMission(3));
        Assert.False(missions.IsNewClearMission(4));
        // A second check adds no duplicate clears.
        missions.CheckMissionComplete();
        Assert.Equal(2, missions.GetMissionClearList().Count);

        Relaunch();
        missions = MissionManager.Instance;
        Assert.Equal(new List<int> { 3, 12 }, missions.GetMissionClearList());
        Assert.True(missions.IsNewClearMission(12));
        icon = new GameObject("newIcon");
        icon.SetActive(false);
        // An icon set after the load turns on at once, since a new clear is still pending.
        missions.SetMissionNewIcon(icon);
        Assert.True(icon.activeSelf);
        Assert.Equal(20, missions.GetMissionPoint());

        // Acknowledging clears the new marks; the relaunch shows that this is saved while the
        // clear list stays.
        missions.ClearNewClearMission();
        Relaunch();
        missions = MissionManager.Instance;
        Assert.False(missions.IsNewClearMission());
        Assert.Equal(new List<int> { 3, 12 }, missions.GetMissionClearList());
    }
}
