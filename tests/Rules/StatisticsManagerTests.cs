// StatisticsManager's rules: the daily flag once a local day and the run of consecutive days.
using System;
using Xunit;

public class StatisticsManagerTests : GameTest
{
    static string Tag(string tag) { return "statistics.ei?tag=" + tag; }

    static void LastPlayed(int daysAgo, int run, int longest)
    {
        ES2.Save(DateTime.Now.Date.AddDays(-daysAgo).Ticks, Tag("last_play_date"));
        ES2.Save(run, Tag("continue_play_day_count"));
        ES2.Save(longest, Tag("max_continue_play_day_count"));
        ES2.Save(false, Tag("daily_play"));
    }

    [Fact]
    public void TheDailyFlagComesOnceADayAndConsecutiveDaysAreCounted()
    {
        StatisticsManager stats = StatisticsManager.Instance;        // the very first launch
        Assert.True(stats.IsDailyPlay());
        Assert.Equal(1, stats.GetContinuePlayDayCount());
        Assert.Equal(1, stats.GetMaxCountinuePlayDayCount());
        stats.DailyPlayFlagOff();

        Relaunch();                                                  // the same day again
        stats = StatisticsManager.Instance;
        Assert.False(stats.IsDailyPlay());
        Assert.Equal(1, stats.GetContinuePlayDayCount());

        LastPlayed(1, 3, 5);                                         // yesterday: the run goes on
        Relaunch();
        stats = StatisticsManager.Instance;
        Assert.True(stats.IsDailyPlay());
        Assert.Equal(4, stats.GetContinuePlayDayCount());
        Assert.Equal(5, stats.GetMaxCountinuePlayDayCount());

        LastPlayed(1, 5, 5);                                         // a new longest run
        Relaunch();
        stats = StatisticsManager.Instance;
        Assert.Equal(6, stats.GetContinuePlayDayCount());
        Assert.Equal(6, stats.GetMaxCountinuePlayDayCount());

        LastPlayed(3, 6, 6);                                         // a gap: the run starts again
        Relaunch();
        stats = StatisticsManager.Instance;
        Assert.True(stats.IsDailyPlay());
        Assert.Equal(1, stats.GetContinuePlayDayCount());
        Assert.Equal(6, stats.GetMaxCountinuePlayDayCount());
        Relaunch();
        Assert.Equal(1, StatisticsManager.Instance.GetContinuePlayDayCount());
        Assert.True(StatisticsManager.Instance.IsDailyPlay());       // not given yet today
    }
}
