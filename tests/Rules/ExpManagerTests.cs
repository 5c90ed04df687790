// ExpManager's rules: level thresholds (strictly above), the label, the level-up panel, the max level.
using UnityEngine;
using Xunit;

/// <summary>
/// Builds a fresh ExpManager with a given threshold table and lets one frame run, so it works out
/// its level from DataManager's saved exp. Then it checks the level, the two labels, the level kept
/// in DataManager and the level-up panel as exp is added.
/// </summary>
public class ExpManagerTests : GameTest
{
    static ExpManager NewExpManager(int[] table)
    {
        // The labels are set inside Build, before the frame step, so the startup text lands in
        // them.
        ExpManager exp = Build<ExpManager>("TestExpManager", e =>
        {
            e.expTable = table;
            e._levelLabel = new GameObject("level").AddComponent<UILabel>();
            e._expLabel = new GameObject("exp").AddComponent<UILabel>();
        });
        Step(Frame, Frame);
        return exp;
    }

    static int LevelPanels()
    {
        return All<LevelupPanel>().Count;
    }

    [Fact]
    public void ExpPastAThresholdRaisesTheLevelUpToTheMax()
    {
        ToQuietLobby();
        ExpManager exp = NewExpManager(new[] { 10, 30, 60 });
        Assert.Equal(0, exp.GetLevel());
        // The level label is one-based: level 0 shows "1".
        Assert.Equal("1", exp._levelLabel.text);
        Assert.Equal("0/10", exp._expLabel.text);

        exp.AddExp(10);                                   // reaching a threshold is not passing it
        Assert.Equal(0, exp.GetLevel());
        Assert.Equal("10/10", exp._expLabel.text);
        Assert.Equal(0, LevelPanels());

        exp.AddExp(5);                                    // 15 > 10
        Assert.Equal(1, exp.GetLevel());
        Assert.Equal("2", exp._levelLabel.text);
        // Progress is the exp above the last passed threshold over the gap to the next one: 15 -
        // 10 = 5 and 30 - 10 = 20.
        Assert.Equal("5/20", exp._expLabel.text);
        Assert.Equal(1, DataManager.Instance.GetLevel());
        Assert.True(GameManager.Instance.GetUiPanelManager().IsPopupLevelPanel());
        Assert.Equal(1, LevelPanels());
        Assert.Equal("2", All<LevelupPanel>()[0].levelLabel.text);

        exp.AddExp(20);                                   // 35 > 30: the open panel is reused
        Assert.Equal(2, exp.GetLevel());
        Assert.Equal("3", exp._levelLabel.text);
        // 35 - 30 = 5 over 60 - 30 = 30.
        Assert.Equal("5/30", exp._expLabel.text);
        Assert.Equal(1, LevelPanels());
        Assert.Equal("3", All<LevelupPanel>()[0].levelLabel.text);

        exp.AddExp(30);                                   // 65 > 60: the last level
        Assert.Equal(3, exp.GetLevel());
        Assert.True(exp.IsMaxLevel());
        Assert.Equal("4", exp._levelLabel.text);
        Assert.Equal("MAX", exp._expLabel.text);
        Assert.Equal(65, DataManager.Instance.GetUserExp());

        exp.AddExp(10);                                   // at the max the total stays, the round's gain grows
        Assert.Equal(65, DataManager.Instance.GetUserExp());
        Assert.Equal(75, DataManager.Instance.GetCurrentUserExp());
        Assert.Equal(3, exp.GetLevel());

        // A launch works the level out from the saved exp.
        ExpManager again = NewExpManager(new[] { 10, 30, 65, 100 });
        // Saved exp is 65 and the new table's third threshold is 65, which is not passed: level 2,
        // shown as 65 - 30 over 65 - 30, "35/35".
        Assert.Equal(2, again.GetLevel());
        Assert.Equal("3", again._levelLabel.text);
        Assert.Equal("35/35", again._expLabel.text);
        Assert.Equal(2, DataManager.Instance.GetLevel());
        // The same 65 against the first table passes 60, so this launch starts at the max.
        ExpManager max = NewExpManager(new[] { 10, 30, 60 });
        Assert.Equal(3, max.GetLevel());
        Assert.Equal("MAX", max._expLabel.text);
    }
}
