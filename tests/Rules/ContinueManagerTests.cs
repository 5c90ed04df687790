// ContinueManager's rules: a round saved at its start and on pause is rebuilt on the next launch.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ContinueManagerTests : GameTest
{
    [Fact]
    public void APausedRoundIsRebuiltOnTheNextLaunchAndAFinishedOneIsNot()
    {
        ToQuietLobby();
        Page("BoatRight");                                   // the lobby's carousel on stage 1
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1);
        EiSpawnManager spawn = GameManager.Instance.GetEiSpawnManager();
        List<EiObject> rays = Rays();
        // Stage 1 starts with twelve rays.
        Assert.Equal(12, rays.Count);

        // Ray 0 turns into a dried form, ray 10 (on the second line) is gone, time is warped (less
        // than any change time) and the gauge partly full.
        EiChangeInfomation dried = new EiChangeInfomation();
        // The single change entry holds the dried prefab with empty weather and cook data, and
        // ChangeEiObject must report success with it.
        dried.eiPrefab = Prefabs.Ei[(int)EiObject.EI_INDEX.HIMONOEI];
        dried.weatherProbablity = new WeatherProbablity();
        dried.cookInfo = new CookInfomation();
        rays[0].eiChangeInfo = new[] { dried };
        Assert.True(spawn.ChangeEiObject(rays[0].gameObject));
        // The original ray fades out, since its replaced form is what is saved.
        rays[0].FadeOut();
        // Ray 10 sits on the second line; removing it tests that a gap in the indices survives.
        spawn.ReleaseEi(rays[10].gameObject);
        GameManager.Instance.GetTimeManager().SetAddWarfTime(7);
        GameManager.Instance.GetDrySpeedGaugeBar().SetSliderValue(0.4f);
        Step(Frame, Frame);

        Dictionary<int, EiObject.EI_INDEX> kinds = new Dictionary<int, EiObject.EI_INDEX>();
        Dictionary<int, int> changeTimes = new Dictionary<int, int>();
        Dictionary<int, Vector3> pegs = new Dictionary<int, Vector3>();
        foreach (EiObject ray in rays)
        {
            kinds[ray.GetIngameIndex()] = ray.index;
            changeTimes[ray.GetIngameIndex()] = ray.GetChangeTimeSecond();
            pegs[ray.GetIngameIndex()] = ray.GetParentPeg().transform.position;
        }
        // Ray 0's record is overwritten because its object was replaced by the dried kind.
        kinds[0] = EiObject.EI_INDEX.HIMONOEI;
        WeatherManager.WEATHER weather = GameManager.Instance.GetWeatherManager().GetWeather();
        // The start time is compared in ticks, so it must come back exactly.
        long started = DataManager.Instance.GetStartDryTime().Ticks;
        // Pausing the round is what saves it.
        Cmd("pause");

        ToLobby();
        Assert.True(GameManager.Instance.IsDryStart());
        Assert.Equal(BoatItem.BOAT_ITEM.STAGE_1, GameManager.Instance.GetStage());
        Assert.Equal(weather, GameManager.Instance.GetWeatherManager().GetWeather());
        Assert.Equal(7, GameManager.Instance.GetTimeManager().GetAddWarfTime());
        Assert.Equal(0.4f, GameManager.Instance.GetDrySpeedGaugeBar().GetSliderValue(), 3);
        Assert.Equal(started, DataManager.Instance.GetStartDryTime().Ticks);
        Assert.Null(Active("StartPanel"));
        Assert.NotNull(Active("InGamePanel"));

        List<EiObject> rebuilt = Rays();
        // Eleven rays come back: the twelve minus the released ray 10.
        Assert.Equal(11, rebuilt.Count);
        HashSet<int> seen = new HashSet<int>();
        foreach (EiObject ray in rebuilt)
        {
            int i = ray.GetIngameIndex();
            Assert.NotEqual(10, i);
            // HashSet.Add fails on a repeated index, so each ray must come back once.
            Assert.True(seen.Add(i));
            Assert.Equal(kinds[i], ray.index);
            Assert.Equal(changeTimes[i], ray.GetChangeTimeSecond());
            // Only ray 0 is flagged as changed.
            Assert.Equal(i == 0, ray.IsChangedEi());
            Vector3 peg = ray.GetParentPeg().transform.position;
            // The sum of the x and y gaps must stay within 0.01 of the saved peg. Z is not
            // compared.
            Assert.InRange(Mathf.Abs(peg.x - pegs[i].x) + Mathf.Abs(peg.y - pegs[i].y), 0f, 0.01f);
            Assert.Equal(i < 6 ? 1 : 2, GameManager.Instance.GetEiSpawnManager().GetLineNumber(ray.GetParentPeg()));
        }

        // The round ends, back to the lobby still on stage 1; the next launch starts in the lobby.
        FinishRound();
        Step(Frame, Frame);
        Assert.False(GameManager.Instance.IsDryStart());
        // After the round, the boat carousel still has stage 1 selected.
        Assert.Equal(BoatItem.BOAT_ITEM.STAGE_1, ((BoatItem)Find<SelectBoatPanel>().GetSelectItem()).boatIndex);
        Cmd("pause");
        ToLobby();
        Step(0.5f);
        Assert.False(GameManager.Instance.IsDryStart());
        Assert.NotNull(Active("StartPanel"));
        // After a finished round, the next launch opens the start panel with no rays.
        Assert.Empty(Rays());
    }
}
