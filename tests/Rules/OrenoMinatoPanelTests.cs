// OrenoMinatoPanel's rules: the grade from the mission points, one popup per new grade, the arrows,
// the saved grade, the point bar.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Opens the OrenoMinatoPanel through UiPanelManager and checks several things: which grades it
/// shows for the current mission points, the popup for each newly reached grade, the side arrows,
/// the point label and the grade kept in DataManager. Shown counts the grade objects active from
/// the start and asserts that every later one is hidden, so the visible grades form a prefix. Arrow
/// picks the left or right arrow by where a grade's first object falls on screen. Close removes the
/// popups before the panel.
/// </summary>
public class OrenoMinatoPanelTests : GameTest
{
    static OrenoMinatoPanel Open()
    {
        GameObject panel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.ORENOMINATO);
        Step(Frame, Frame);
        return panel.GetComponent<OrenoMinatoPanel>();
    }

    static void CloseMessages()
    {
        foreach (PopupMessagePanel popup in All<PopupMessagePanel>())
        {
            GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(popup.gameObject);
        }
        Step(Frame, Frame);
    }

    static void Close(OrenoMinatoPanel panel)
    {
        CloseMessages();
        GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(panel.gameObject);
        Step(Frame, Frame);
    }

    /// <summary>The arrow on the side of the screen where the grade's object is.</summary>
    static GameObject Arrow(OrenoMinatoPanel panel, int grade)
    {
        // The camera that renders the panel's layer places the grade's first object on screen; the
        // right half of the screen gives the right arrow.
        Camera cam = NGUITools.FindCameraForLayer(panel.gameObject.layer);
        Vector3 p = cam.WorldToScreenPoint(panel.objectList[grade].minatoObjectList[0].transform.position);
        return p.x > Screen.width * 0.5f ? panel.rightNewArrow : panel.leftNewArrow;
    }

    static List<string> PopupTexts()
    {
        List<string> texts = new List<string>();
        foreach (PopupMessagePanel popup in All<PopupMessagePanel>())
        {
            texts.Add(popup._autoMessageLabel.text);
        }
        return texts;
    }

    static int Shown(OrenoMinatoPanel panel)
    {
        int shown = 0;
        while (shown < panel.objectList.Length && panel.objectList[shown].minatoObjectList[0].activeSelf) shown++;
        for (int i = shown; i < panel.objectList.Length; i++) Assert.False(panel.objectList[i].minatoObjectList[0].activeSelf);
        return shown;
    }

    static void Plays(int count)
    {
        for (int i = 0; i < count; i++) StatisticsManager.Instance.AddTotalPlayCount();
    }

    [Fact]
    public void EachNewGradePopsUpInTurnAndIsRemembered()
    {
        ToQuietLobby();
        OrenoMinatoPanel panel = Open();
        int[] need = new int[panel.minatoGradeTable.Length];
        // Grade requirements are scaled by 10, the same scale GetMissionPoint uses.
        for (int i = 0; i < need.Length; i++) need[i] = panel.minatoGradeTable[i].requirePoint * 10;
        Assert.Equal(0, MissionManager.Instance.GetMissionPoint());

        // Grades reached by 0 points, seen for the first time.
        int reached = 0;
        while (reached + 1 < need.Length && need[reached + 1] <= 0) reached++;
        // reached is the highest grade whose need is at most 0 points, always including grade 0,
        // and opening the panel saves it as the click level.
        Assert.Equal(reached, DataManager.Instance.GetMinatoClickLevel());
        Assert.Equal(reached + 1, Shown(panel));
        // A first open pops up grade 0 as well.
        Assert.Contains(panel.minatoGradeTable[0].text, PopupTexts());
        // The label shows the points still needed for the next grade, here that grade's need minus
        // 0.
        Assert.Equal((need[reached + 1] - 0).ToString(), panel.nextRequirePointLabel.text);
        Close(panel);

        // 100 plays and 10 posts clear missions 3, 15, 29, 52, 77 and 82.
        Plays(100);
        for (int i = 0; i < 10; i++) StatisticsManager.Instance.AddSocialCount();
        int points = 0;
        // Each cleared mission adds ten times its weight.
        foreach (int m in new[] { 3, 15, 29, 52, 77, 82 }) points += 10 * MissionManager.Instance.missionPoint[m];
        Assert.Equal(points, MissionManager.Instance.GetMissionPoint());
        int before = reached;
        while (reached + 1 < need.Length && need[reached + 1] <= points) reached++;
        // Three or more new grades are needed so the staggered popups can be seen.
        Assert.True(reached >= before + 3, "the test needs three new grades");

        panel = Open();
        Assert.Equal(reached, DataManager.Instance.GetMinatoClickLevel());
        // Only the first new grade appears at once, with its popup and the arrow on its side.
        Assert.Equal(before + 2, Shown(panel));             // the first new grade, shown with its popup
        Assert.Equal(new List<string> { panel.minatoGradeTable[before + 1].text }, PopupTexts());
        Assert.True(Arrow(panel, before + 1).activeSelf);
        // At 2.4 s the next popup has not come; at 2.7 s it has.
        Step(2.4f);
        Assert.Single(PopupTexts());
        Step(0.3f);                                         // the next one 2.5 s later
        Assert.Equal(before + 3, Shown(panel));
        Assert.Contains(panel.minatoGradeTable[before + 2].text, PopupTexts());
        Assert.True(Arrow(panel, before + 2).activeSelf);
        // Arrows on the same side are one object, so the old arrow is checked off only when the
        // sides differ.
        if (Arrow(panel, before + 1) != Arrow(panel, before + 2))
        {
            Assert.False(Arrow(panel, before + 1).activeSelf);
        }

        // Closing each popup as it comes, the rest follow one by one.
        HashSet<string> seen = new HashSet<string>(PopupTexts());
        // Three rounds per grade, each closing the popups and waiting 2.6 s, leave time for every
        // remaining grade to pop up.
        for (int n = 0; n < 3 * need.Length; n++)
        {
            CloseMessages();
            Step(2.6f);
            seen.UnionWith(PopupTexts());
        }
        Assert.Equal(reached + 1, Shown(panel));
        // Each new grade popped up once, so the number of distinct texts equals the number of
        // grades gained.
        Assert.Equal(reached - before, seen.Count);
        for (int g = before + 1; g <= reached; g++) Assert.Contains(panel.minatoGradeTable[g].text, seen);
        Assert.True(Arrow(panel, reached).activeSelf);
        // At the last grade the label reads MAX.
        string next = reached + 1 < need.Length ? (need[reached + 1] - points).ToString() : "MAX";
        Assert.Equal(next, panel.nextRequirePointLabel.text);
        CloseMessages();

        // A tap toggles the point bar.
        bool bar = panel.pointBar.activeSelf;
        Cmd("tap OrenoMinatoPanel");
        Assert.Equal(!bar, panel.pointBar.activeSelf);
        Cmd("tap OrenoMinatoPanel");
        Assert.Equal(bar, panel.pointBar.activeSelf);
        Close(panel);

        // Seen grades show at once and pop up no more.
        panel = Open();
        Assert.Equal(reached + 1, Shown(panel));
        Assert.Empty(PopupTexts());
        Close(panel);

        // A saved grade above what the points reach is brought down.
        DataManager.Instance.SetMinatoClickLevel(need.Length - 1);
        panel = Open();
        Assert.Equal(reached, DataManager.Instance.GetMinatoClickLevel());
        Assert.Equal(reached + 1, Shown(panel));
        Assert.Empty(PopupTexts());
    }
}
