// EiSpawnManager's rules: the change roll (element 0 takes the rest of 100), the stage-item
// overrides, the stage layout, rare rays and tickets, the appear table by level.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks how EiSpawnManager changes a hanging ray into another kind, where it hangs rays on the
/// lines, how tickets turn into rare rays, and which kinds the appear table yields at each level.
/// Info builds one row of a change table. SeedRoll fixes UnityEngine.Random so the next 0..100 roll
/// lands in a chosen band. Change runs ChangeEiObject on a ray and returns the kind of the ray it
/// appends. SeedRoll is called right before each Change, so the checked roll is the first draw
/// after seeding.
/// </summary>
public class EiSpawnManagerTests : GameTest
{
    /// <summary>
    /// One change row whose prefab comes from Prefabs.Ei indexed by kind; the fine and thunder
    /// odds, the cook item and its odds all default to 0, so a row given nothing adds no share.
    /// </summary>
    static EiChangeInfomation Info(EiObject.EI_INDEX kind, float fine = 0, float thunder = 0,
        CookItem.COOKITEM item = CookItem.COOKITEM.NONE, float cook = 0)
    {
        EiChangeInfomation info = new EiChangeInfomation();
        info.eiPrefab = Prefabs.Ei[(int)kind];
        info.weatherProbablity = new WeatherProbablity();
        info.weatherProbablity.fine = fine;
        info.weatherProbablity.thunder = thunder;
        info.cookInfo = new CookInfomation();
        info.cookInfo.cookItem = item;
        info.cookInfo.cookProbablity = cook;
        return info;
    }

    /// <summary>Sets a seed whose first roll on 0..100 falls where the test wants it.</summary>
    static void SeedRoll(Func<float, bool> band)
    {
        // Each seed is set and drawn once; on a hit the same seed is set again, so the next draw
        // repeats the roll just checked.
        for (int seed = 1; seed < 100000; seed++)
        {
            UnityEngine.Random.seed = seed;
            if (band(UnityEngine.Random.Range(0.0f, 100.0f)))
            {
                UnityEngine.Random.seed = seed;
                return;
            }
        }
        // Reached only if no seed up to 99999 gives a roll in the band.
        throw new InvalidOperationException("no seed");
    }

    static EiObject.EI_INDEX Change(EiObject ray)
    {
        EiSpawnManager spawn = GameManager.Instance.GetEiSpawnManager();
        // The list length before the change, to prove that exactly one ray is appended.
        int before = spawn.GetEiList().Count;
        Assert.True(spawn.ChangeEiObject(ray.gameObject));
        List<GameObject> list = spawn.GetEiList();
        Assert.Equal(before + 1, list.Count);
        // The changed ray is the last entry, flagged as changed and keeping the source ray's
        // ingame index.
        EiObject changed = list[list.Count - 1].GetComponent<EiObject>();
        Assert.True(changed.IsChangedEi());
        Assert.Equal(ray.GetIngameIndex(), changed.GetIngameIndex());
        return changed.index;
    }

    [Fact]
    public void TheChangeRollGivesElementZeroWhatTheOthersLeave()
    {
        ToQuietLobby();
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1);
        WeatherManager weather = GameManager.Instance.GetWeatherManager();
        weather.SetWeather(WeatherManager.WEATHER.WEATHER_FINE);
        EiObject ray = Rays()[0];
        // Element 0's own odds are not read: it covers 0..85, then 85..95 and 95..100.
        ray.eiChangeInfo = new[] {
            Info(EiObject.EI_INDEX.HIMONOEI, fine: 50),
            Info(EiObject.EI_INDEX.TOJIKOMORI, fine: 10),
            Info(EiObject.EI_INDEX.KUNSEI, fine: 5) };

        // The bands stop a unit short of each edge, 85 and 95 here, so a roll close to a boundary
        // is never relied on.
        SeedRoll(r => r > 1 && r <= 84);
        Assert.Equal(EiObject.EI_INDEX.HIMONOEI, Change(ray));
        SeedRoll(r => r > 86 && r <= 94);
        Assert.Equal(EiObject.EI_INDEX.TOJIKOMORI, Change(ray));
        SeedRoll(r => r > 96);
        Assert.Equal(EiObject.EI_INDEX.KUNSEI, Change(ray));

        // The weather's column counts.
        weather.SetWeather(WeatherManager.WEATHER.WEATHER_THUNDER);
        // Under thunder the second row's fine 100 is not read, and its thunder 0 leaves element 0
        // all of 0..100.
        ray.eiChangeInfo = new[] { Info(EiObject.EI_INDEX.HIMONOEI), Info(EiObject.EI_INDEX.TOJIKOMORI, fine: 100, thunder: 0) };
        SeedRoll(r => r > 1);
        Assert.Equal(EiObject.EI_INDEX.HIMONOEI, Change(ray));
        // Thunder 100 leaves element 0 nothing, so any roll above 0 picks the second row.
        ray.eiChangeInfo = new[] { Info(EiObject.EI_INDEX.HIMONOEI), Info(EiObject.EI_INDEX.TOJIKOMORI, thunder: 100) };
        SeedRoll(r => r > 1);
        Assert.Equal(EiObject.EI_INDEX.TOJIKOMORI, Change(ray));

        // A held cook item adds its odds.
        weather.SetWeather(WeatherManager.WEATHER.WEATHER_FINE);
        // The cook odds of 100 count only while SMOKECHIP is held; without it, element 0 keeps
        // 0..100.
        ray.eiChangeInfo = new[] { Info(EiObject.EI_INDEX.HIMONOEI),
            Info(EiObject.EI_INDEX.KUNSEI, item: CookItem.COOKITEM.SMOKECHIP, cook: 100) };
        SeedRoll(r => r > 1);
        Assert.Equal(EiObject.EI_INDEX.HIMONOEI, Change(ray));
        // One held SMOKECHIP gives the second row all 100 and element 0 nothing.
        DataManager.Instance.AddItemCount(CookItem.COOKITEM.SMOKECHIP, 1);
        SeedRoll(r => r > 1);
        Assert.Equal(EiObject.EI_INDEX.KUNSEI, Change(ray));

        // Odds over 100 are refused: nothing changes.
        ray.eiChangeInfo = new[] { Info(EiObject.EI_INDEX.HIMONOEI),
            Info(EiObject.EI_INDEX.TOJIKOMORI, fine: 60), Info(EiObject.EI_INDEX.KUNSEI, fine: 50) };
        // Fine odds of 60 and 50 sum to 110, more than 100, so the call below returns false and
        // appends no ray.
        int count = GameManager.Instance.GetEiSpawnManager().GetEiList().Count;
        Assert.False(GameManager.Instance.GetEiSpawnManager().ChangeEiObject(ray.gameObject));
        Assert.Equal(count, GameManager.Instance.GetEiSpawnManager().GetEiList().Count);
    }

    [Fact]
    public void StageItemsOverrideTheChangeOfOrdinaryRays()
    {
        ToQuietLobby();
        // One ticket spent at the start gives one rare ray, which Rays lists first.
        DataManager.Instance.AddTicket(1);
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1, 1);
        WeatherManager weather = GameManager.Instance.GetWeatherManager();
        List<EiObject> rays = Rays();
        EiObject rare = rays[0];
        EiObject ray = rays[1];
        Assert.True(rare.bRareEi);
        Assert.False(ray.bRareEi);
        // Single-row tables make the unforced outcome certain: HIMONOEI for the ordinary ray and
        // PITAPAN for the rare one.
        ray.eiChangeInfo = new[] { Info(EiObject.EI_INDEX.HIMONOEI) };
        rare.eiChangeInfo = new[] { Info(EiObject.EI_INDEX.PITAPAN) };

        // Stage 3 with the curse: SIBIREGAWAKI, or KANDEN on a roll up to 1 (fine) / 10 (thunder).
        GameManager.Instance.SetStage(BoatItem.BOAT_ITEM.STAGE_3, 0);
        DataManager.Instance.AddItemCount(CookItem.COOKITEM.SIBIRE_NOROI, 1);
        weather.SetWeather(WeatherManager.WEATHER.WEATHER_THUNDER);
        // The bands sit half a unit either side of the thunder limit of 10.
        SeedRoll(r => r < 9.5f);
        Assert.Equal(EiObject.EI_INDEX.KANDEN, Change(ray));
        SeedRoll(r => r > 10.5f);
        Assert.Equal(EiObject.EI_INDEX.SIBIREGAWAKI, Change(ray));
        weather.SetWeather(WeatherManager.WEATHER.WEATHER_FINE);
        // Under fine weather KANDEN only goes to 1, so a roll of 1.5 to 9.5 now gives
        // SIBIREGAWAKI.
        SeedRoll(r => r > 1.5f && r < 9.5f);
        Assert.Equal(EiObject.EI_INDEX.SIBIREGAWAKI, Change(ray));
        // The rare ray ignores the stage item and keeps its own single row, whatever the roll.
        Assert.Equal(EiObject.EI_INDEX.PITAPAN, Change(rare));

        // Stage 4 with the recipe: the craftsmen's table instead of the ray's own.
        GameManager.Instance.SetStage(BoatItem.BOAT_ITEM.STAGE_4, 0);
        DataManager.Instance.AddItemCount(CookItem.COOKITEM.RECIPE, 1);
        // The second row's fine 20 leaves element 0 the first 80, so SHOKUNIN_RED covers 0..80 and
        // SHOKUNIN_BLUE 80..100.
        GameManager.Instance.GetEiSpawnManager().shokuninEiChangeInfo = new[] {
            Info(EiObject.EI_INDEX.SHOKUNIN_RED), Info(EiObject.EI_INDEX.SHOKUNIN_BLUE, fine: 20) };
        SeedRoll(r => r > 1 && r < 79);
        Assert.Equal(EiObject.EI_INDEX.SHOKUNIN_RED, Change(ray));
        SeedRoll(r => r > 81);
        Assert.Equal(EiObject.EI_INDEX.SHOKUNIN_BLUE, Change(ray));
        Assert.Equal(EiObject.EI_INDEX.PITAPAN, Change(rare));
    }

    [Fact]
    public void RaysHangEvenlyOnTwoLinesRareOnesFirstForTheirTickets()
    {
        ToQuietLobby();
        EiSpawnManager spawn = GameManager.Instance.GetEiSpawnManager();
        // The STAGE_1 layout, edited before the round starts: 3 rays on each of two lines.
        StageAppearTable table = spawn.stageInfomation[1];
        table.eiCount = 3;
        table.bDoubleLine = true;
        // The rare kind and the set of ordinary kinds are read from the same table, so the checks
        // hold whatever the table contains.
        EiObject.EI_INDEX rareKind = table.rareEiPrefab.GetComponent<EiObject>().index;
        HashSet<EiObject.EI_INDEX> stageKinds = new HashSet<EiObject.EI_INDEX>();
        foreach (EiAppearTable e in table.appearEi) stageKinds.Add(e.prefab.GetComponent<EiObject>().index);

        // Five tickets with two spent leaves three, and the round is saved for continue.
        DataManager.Instance.AddTicket(5);
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1, 2);
        List<EiObject> rays = Rays();
        Assert.Equal(6, rays.Count);
        Assert.Equal(3, DataManager.Instance.GetTicketCount());
        Assert.True(ContinueManager.Instance.IsContinue());
        for (int i = 0; i < 6; i++)
        {
            EiObject ray = rays[i];
            Assert.Equal(i, ray.GetIngameIndex());
            // The two ticket rays come first, at ingame indexes 0 and 1.
            if (i < 2)
            {
                Assert.True(ray.bRareEi);
                Assert.Equal(rareKind, ray.index);
            }
            else
            {
                Assert.False(ray.bRareEi);
                Assert.Contains(ray.index, stageKinds);
            }
            // k runs from 1 to 3 along each line, and the peg sits k quarters of the way from
            // start to end, so no peg is on an end point; z rises 0.1 per step and by 1 on the
            // second line. For i = 4, k = 2: halfway along the second line, with z raised by 1.2.
            int k = i % 3 + 1;
            bool second = i >= 3;
            Vector3 start = (second ? spawn.startPoint2 : spawn.startPoint).transform.position;
            Vector3 end = (second ? spawn.endPoint2 : spawn.endPoint).transform.position;
            Vector3 expected = start * (1f - 0.25f * k) + end * (0.25f * k);
            expected.z += k * 0.1f + (second ? 1f : 0f);
            Vector3 peg = ray.GetParentPeg().transform.position;
            // Positions are compared within 0.01 rather than exactly.
            Assert.InRange((peg - expected).magnitude, 0f, 0.01f);
            Assert.Equal(second ? 2 : 1, spawn.GetLineNumber(ray.GetParentPeg()));
        }
        Assert.True(spawn.washingLineObject[0].activeSelf);
        Assert.True(spawn.washingLineObject[1].activeSelf);

        // Tickets are all or nothing: 3 left, 4 asked, none used.
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1, 4);
        // Four tickets asked with three left: none is taken and no rare ray hangs.
        Assert.Equal(3, DataManager.Instance.GetTicketCount());
        Assert.DoesNotContain(Rays(), r => r.bRareEi);

        // A finished round takes its pegs along. A single-line stage uses its tickets and saves
        // for continue too, and the third peg left on its line is the last.
        GameManager.Instance.DryFinish();
        // A single-line layout hides the second line and hangs 3 rays, and two of the three
        // tickets are spent, leaving 1.
        table.bDoubleLine = false;
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1, 2);
        rays = Rays();
        Assert.Equal(3, rays.Count);
        Assert.Equal(1, DataManager.Instance.GetTicketCount());
        Assert.True(ContinueManager.Instance.IsContinue());
        Assert.False(spawn.washingLineObject[1].activeSelf);
        // Once two pegs are released the remaining one is the last on its line; before the second
        // release, the second peg was not.
        spawn.ReleasePeg(rays[0].GetParentPeg());
        Assert.False(spawn.IsLastEiObject(rays[1].GetParentPeg()));
        spawn.ReleasePeg(rays[1].GetParentPeg());
        Assert.True(spawn.IsLastEiObject(rays[2].GetParentPeg()));
    }

    [Fact]
    public void TheAppearTableIsReadAtThePlayersLevel()
    {
        ToQuietLobby();
        EiSpawnManager spawn = GameManager.Instance.GetEiSpawnManager();
        EiAppearTable a = new EiAppearTable();
        a.prefab = Prefabs.Ei[(int)EiObject.EI_INDEX.BASEEI];
        // AppearProbablityTable is indexed by level: BASEEI only at level 0 and MIMI only at level
        // 1.
        a.AppearProbablityTable = new float[] { 1, 0 };
        EiAppearTable b = new EiAppearTable();
        b.prefab = Prefabs.Ei[(int)EiObject.EI_INDEX.MIMI];
        b.AppearProbablityTable = new float[] { 0, 1 };
        spawn.stageInfomation[1].appearEi = new[] { a, b };

        StartDrying(BoatItem.BOAT_ITEM.STAGE_1);
        Assert.All(Rays(), r => Assert.Equal(EiObject.EI_INDEX.BASEEI, r.index));

        // Exp is added in steps until the level reaches 1, whatever the thresholds are.
        ExpManager exp = GameManager.Instance.GetExpManager();
        while (exp.GetLevel() < 1) exp.AddExp(5);
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1);
        Assert.All(Rays(), r => Assert.Equal(EiObject.EI_INDEX.MIMI, r.index));
        while (exp.GetLevel() < 3) exp.AddExp(50);       // past the table: its last entry
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1);
        Assert.All(Rays(), r => Assert.Equal(EiObject.EI_INDEX.MIMI, r.index));
    }
}
