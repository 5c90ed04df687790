// ResultPanel's rules: the catch grouped into one row per kind with its count, then exp and coins.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ResultPanelTests : GameTest
{
    static ResultPanel NewResultPanel()
    {
        // The clone is deactivated at once, so the test controls when ShowPanel activates it.
        GameObject clone = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.RESULT);
        clone.SetActive(false);
        return clone.GetComponent<ResultPanel>();
    }

    static List<Transform> Rows(ResultPanel panel)
    {
        List<Transform> rows = new List<Transform>();
        // Lists the grid's children in transform order, which is the order the rows were added.
        foreach (Transform t in panel.uiGrid.transform) rows.Add(t);
        return rows;
    }

    [Fact]
    public void TheCatchIsGroupedByKindThenExpAndCoinsRowByRow()
    {
        ToQuietLobby();
        // HIMONOEI is new in this round.
        GameObject go = new GameObject("ray");
        go.SetActive(false);
        EiObject caught = go.AddComponent<EiObject>();
        caught.index = EiObject.EI_INDEX.HIMONOEI;
        DataManager.Instance.NotifyCollectEi(caught);

        ResultPanel panel = NewResultPanel();
        int b = (int)EiObject.EI_INDEX.BASEEI, h = (int)EiObject.EI_INDEX.HIMONOEI, k = (int)EiObject.EI_INDEX.KUNSEI;
        // The catch b, h, b, k, b should group into three rows: BASEEI ×3, HIMONOEI ×1 and KUNSEI
        // ×1. The arguments 12 and 40 become the exp and coin rows.
        panel.SetResult(new List<int> { b, h, b, k, b }, 12, 40);
        panel.ShowPanel();
        Assert.True(panel.gameObject.activeSelf);
        // The back button stays hidden until every row has been added.
        Assert.False(panel.backButton.activeSelf);
        // No row exists at 0.7 s and one exists at 0.9 s, which places the first row between those
        // times.
        Step(0.7f);
        Assert.Empty(Rows(panel));
        Step(0.2f);
        Assert.Single(Rows(panel));                       // one row each 0.8 s
        Step(0.8f);
        Assert.Equal(2, Rows(panel).Count);
        Step(5f);

        List<Transform> rows = Rows(panel);
        // Three kind rows plus exp and coins make five rows.
        Assert.Equal(5, rows.Count);
        Dictionary<EiObject.EI_INDEX, string> counts = new Dictionary<EiObject.EI_INDEX, string>();
        // The order of the three kind rows is not assumed; each row is keyed by the kind its name
        // label shows.
        for (int i = 0; i < 3; i++)
        {
            EiResultItem item = rows[i].GetComponent<EiResultItem>();
            Assert.NotNull(item);
            EiObject.EI_INDEX kind = Kind(item);
            counts[kind] = item.countLabel.text;
            // The new icon shows only on the row for HIMONOEI.
            Assert.Equal(kind == EiObject.EI_INDEX.HIMONOEI, item.newIcon.activeSelf);
        }
        EiResultItem any = rows[0].GetComponent<EiResultItem>();
        Assert.Equal(string.Format(any.countFormat, 3), counts[EiObject.EI_INDEX.BASEEI]);
        Assert.Equal(string.Format(any.countFormat, 1), counts[EiObject.EI_INDEX.HIMONOEI]);
        Assert.Equal(string.Format(any.countFormat, 1), counts[EiObject.EI_INDEX.KUNSEI]);
        Assert.Equal("12", rows[3].GetComponent<ResultScoreItem>()._label.text);
        Assert.Equal("40", rows[4].GetComponent<ResultScoreItem>()._label.text);
        Assert.True(panel.backButton.activeSelf);

        // Nothing caught: only exp and coins.
        panel = NewResultPanel();
        panel.SetResult(new List<int>(), 0, 7);
        panel.ShowPanel();
        Step(5f);
        rows = Rows(panel);
        Assert.Equal(2, rows.Count);
        // With no catch, rows 0 and 1 are exp and coins, and "0" for exp is still shown as a row.
        Assert.Equal("0", rows[0].GetComponent<ResultScoreItem>()._label.text);
        Assert.Equal("7", rows[1].GetComponent<ResultScoreItem>()._label.text);
        Assert.True(panel.backButton.activeSelf);
    }

    static EiObject.EI_INDEX Kind(EiResultItem item)
    {
        // Matches the row's name label against each prefab's eiName. A row naming any other kind
        // fails the test.
        foreach (EiObject.EI_INDEX i in new[] { EiObject.EI_INDEX.BASEEI, EiObject.EI_INDEX.HIMONOEI, EiObject.EI_INDEX.KUNSEI })
        {
            if (item.nameLabel.text == Prefabs.Ei[(int)i].GetComponent<EiObject>().eiName)
            {
                return i;
            }
        }
        throw new Xunit.Sdk.XunitException("unexpected row " + item.nameLabel.text);
    }
}
