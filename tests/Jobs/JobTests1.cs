// One test per job, from the launch to the store, through the start's scenes and commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The base class gives each test its own save folder and a reset engine, so each test starts from
/// a first launch unless it saves state itself.
/// </summary>
public class JobTests1 : GameTest
{
    /// <summary>
    /// Active returns null when no active object has that name, so this throws
    /// NullReferenceException; it is only used on labels the test expects to be showing.
    /// </summary>
    static UILabel LabelOf(string name) { return Active(name).GetComponent<UILabel>(); }

    /// <summary>
    /// This reads the stage the carousel currently centres from the grid's UICenterOnChild, not
    /// from any saved selection.
    /// </summary>
    static BoatItem CentredBoat()
    {
        return Find<SelectBoatPanel>()._grid.GetComponent<UICenterOnChild>().centeredObject.GetComponent<BoatItem>();
    }

    /// <summary>
    /// The camera help may or may not be showing when drying starts, so it is tapped only if
    /// present, because Cmd fails the test on a missing object.
    /// </summary>
    static void CloseCameraDesc()
    {
        if (Active("cameraDescClose") != null) Cmd("tap cameraDescClose");
    }

    [Fact]
    public void LaunchShowsTheLogosThenTheTitleWithThePortThenTheMainScene()
    {
        // Earned so far: 100 plays (missions 3, 15, 29) and the port's grade 1 seen.
        for (int i = 0; i < 100; i++) StatisticsManager.Instance.AddTotalPlayCount();
        // The stored click level of 1 is what the title checks below rely on: the grade 0 and 1
        // objects show and the level stays 1.
        DataManager.Instance.SetMinatoClickLevel(1);

        // Boot returns one frame after the boot scene, so the title scene is up with the logos
        // still in front.
        Boot();
        Assert.Equal("titleScene", Engine.CurrentScene);
        Assert.NotNull(Active("LogoPanel"));
        Assert.Null(Active("TitlePanel"));
        // Skipping the logos swaps LogoPanel for TitlePanel at once, without any step.
        Cmd("tap TitleSkipButton");
        Assert.Null(Active("LogoPanel"));
        Assert.NotNull(Active("TitlePanel"));
        // Half a second of 60 fps frames leaves the title animation still running.
        Step(0.5f, Frame);
        Assert.Null(Active("MoreAppsButton"));              // while the title animation runs

        OrenoMinatoPanel port = Find<OrenoMinatoPanel>();
        Assert.True(port.bTitle);
        // With click level 1, the first object of grades 0 and 1 is shown and the one of grade 2
        // is not.
        Assert.True(port.objectList[0].minatoObjectList[0].activeSelf);
        Assert.True(port.objectList[1].minatoObjectList[0].activeSelf);
        Assert.False(port.objectList[2].minatoObjectList[0].activeSelf);
        // Since the level was stored before boot, the title opens no popup, shows no new arrow,
        // and leaves the stored level at 1.
        Assert.Empty(All<PopupMessagePanel>());
        Assert.False(port.leftNewArrow.activeSelf || port.rightNewArrow.activeSelf);
        Assert.Equal(1, DataManager.Instance.GetMinatoClickLevel());

        Cmd("tap TouchToStart");                            // the first tap ends the animation
        Step(Frame, Frame);
        // The scene stays the same on this first tap; only the later tap loads mainScene.
        Assert.Equal("titleScene", Engine.CurrentScene);
        Assert.NotNull(Active("MoreAppsButton"));

        // The recommended-apps sprite is sampled now and again after 2.6 s of 0.1 s frames (26
        // frames), and it must have changed by then.
        UISprite osusume = Active("OsusumeButton").GetComponentInChildren<UISprite>();
        string sprite = osusume.spriteName;
        Step(2.6f);
        Assert.NotEqual(sprite, osusume.spriteName);
        Assert.Contains("GameFeatAppController.show", Cmd("tap OsusumeButton"));
        Assert.Contains("OpenAdView", Cmd("tap MoreAppsButton"));

        Cmd("tap TouchToStart");
        Assert.Equal("mainScene", Engine.CurrentScene);
    }

    [Fact]
    public void TheLobbyShowsCoinsLevelBonusesHelpBannerTimeBackgroundAndLink()
    {
        // ToLobby returns everything printed from boot to mainScene, so the banner ad call made on
        // the way can be checked afterwards.
        string launch = ToLobby();
        Assert.NotNull(Active("HelpPanel"));                // a first game
        Assert.Contains("addCustomSizeAd", launch);          // the banner ad
        Cmd("tap helpClose");

        // Coins added directly need one frame before the label redraws; the expected text uses N0
        // in the current culture, so 1234 appears with that culture's group separator.
        DataManager.Instance.AddCoin(1234);
        Step(Frame, Frame);
        Assert.Equal(string.Format("{0:N0}", 1234), LabelOf("CoinLabel").text);
        Assert.Equal("1", LabelOf("LevelLabel").text);
        // A fresh save is at level 1 with 0 experience out of expTable[0].
        Assert.Equal(string.Format("0/{0}", GameManager.Instance.GetExpManager().expTable[0]), LabelOf("ExpLabel").text);

        // The internet time, from the local time server.
        Assert.True(TimeServer.Running, "python3 stubs/timeserver.py did not start");
        // The time request completes off the main thread, so each try sleeps 10 ms of real time
        // and steps one frame; 300 tries allow about 3 s.
        for (int i = 0; i < 300 && !GameManager.Instance.IsGetIntertnetTime(); i++)
        {
            Thread.Sleep(10);
            Step(Frame, Frame);
        }
        Assert.True(GameManager.Instance.IsGetIntertnetTime());
        Assert.True(GameManager.Instance.IsVerifycationTimeSync());
        // West of Greenwich a right clock is in sync too.
        string zone = Environment.GetEnvironmentVariable("TZ");
        // On Unix, .NET reads the TZ variable, and ClearCachedData drops the cached local zone so
        // the next local time uses New York; the finally block restores both for later tests.
        Environment.SetEnvironmentVariable("TZ", "America/New_York");
        TimeZoneInfo.ClearCachedData();
        try
        {
            string answer = Capture(() => GameManager.Instance.SetWwwTime(Find<wwwTime>()));
            // The answer arrives asynchronously, so frames run until the log shows either outcome,
            // and that outcome must be the success message.
            for (int i = 0; i < 300 && !answer.Contains("time Sync Ok") && !answer.Contains("cheating"); i++)
            {
                answer += Capture(() => { Thread.Sleep(10); Step(Frame, Frame); });
            }
            Assert.Contains("time Sync Ok", answer);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }

        SmoothMoves.Sprite sky = Active("Background").GetComponent<SmoothMoves.Sprite>();
        // Each tap moves the background to the next texture: bg_cloud first, then sky_01.
        Cmd("tap ChangeBGButton");
        Assert.Equal(sky.atlas.GetTextureGUIDFromName("bg_cloud"), sky.textureGUID);
        Cmd("tap ChangeBGButton");
        Assert.Equal(sky.atlas.GetTextureGUIDFromName("sky_01"), sky.textureGUID);
        Assert.Contains("OpenURL: " + Find<WebLinkButton>().url, Cmd("tap WebLinkButton"));

        // The second launch gives the one-time update bonus, with its animation.
        ToLobby();
        // With the first launch saved, the help panel no longer opens.
        Assert.Null(Active("HelpPanel"));
        // Tickets start at 0 on a fresh save (the store test checks this), so 39 here is the whole
        // update bonus.
        Assert.Equal(39, DataManager.Instance.GetTicketCount());
        YamiTicketAnimationPanel anim = Find<YamiTicketAnimationPanel>();
        Assert.Equal(anim.updateBonusTitle, anim.titleLabel.text);
        // Six seconds of 0.1 s frames run the animation past the point where its label set
        // appears.
        Step(6f);
        Assert.True(anim.labelSet.activeSelf);
        Cmd("tap animClose");
        Assert.Null(Active("YamiTicketAnimationPanel"));

        // A launch on the next day gives the daily ticket.
        ES2.Save(DateTime.Now.Date.AddDays(-1).Ticks, "statistics.ei?tag=last_play_date");
        // Saving yesterday's midnight ticks as the last play date makes this launch a new day,
        // which adds one daily ticket: 39 + 1 = 40.
        ToLobby();
        Assert.Equal(40, DataManager.Instance.GetTicketCount());
        anim = Find<YamiTicketAnimationPanel>();
        Assert.Equal(anim.dailyTitle, anim.titleLabel.text);
        // After the daily ticket is given, IsDailyPlay is false, and a third launch on the same
        // day adds nothing and opens no animation.
        Assert.False(StatisticsManager.Instance.IsDailyPlay());
        ToLobby();
        Assert.Equal(40, DataManager.Instance.GetTicketCount());
        Assert.Null(Active("YamiTicketAnimationPanel"));
    }

    [Fact]
    public void TheCarouselPicksAStageAndStartingShowsItsItemsThenDryingStarts()
    {
        ToQuietLobby();
        ItemDescChanger desc = Active("BoatDesc").GetComponent<ItemDescChanger>();
        UIImageButton start = Active("BoatStart").GetComponent<UIImageButton>();
        // A fresh save centres STAGE_0.
        Assert.Equal(BoatItem.BOAT_ITEM.STAGE_0, CentredBoat().boatIndex);
        // One right page centres STAGE_1; the name, description and cost labels follow the centred
        // boat, and the choice is stored as stage-select history 1.
        Page("BoatRight");
        BoatItem boat = CentredBoat();
        Assert.Equal(BoatItem.BOAT_ITEM.STAGE_1, boat.boatIndex);
        Assert.Equal(boat.name, desc.nameLabel.text);
        Assert.Equal(boat.desc, desc.descLabel.text);
        Assert.Equal(string.Format("{0:N0}", boat.coinCost), desc.costLabel.text);
        Assert.Equal(1, DataManager.Instance.GetStageSelectHistory());

        Page("BoatRight");                               // a boat above the player's level
        boat = CentredBoat();
        Assert.True(boat.levelLock > 0);
        // The start button is disabled and its label shows the level needed, levelLock + 1, so a
        // lock of 2 shows "Lv3".
        Assert.False(start.isEnabled);
        Assert.Equal(string.Format("Lv{0}", boat.levelLock + 1), start.transform.FindChild("Label").GetComponent<UILabel>().text);
        // Player.Run is used instead of Cmd because Cmd fails the test on a "disabled: " answer,
        // which is the expected answer here.
        Assert.Contains("disabled", Player.Run("tap BoatStart"));
        Page("BoatLeft");
        Assert.True(start.isEnabled);

        ToQuietLobby();                                     // the last stage is remembered
        Assert.Equal(BoatItem.BOAT_ITEM.STAGE_1, CentredBoat().boatIndex);

        // With two salad oils owned, the row count must equal stage 1's item list, and the first
        // row must show salad oil's texture and a count of 2 while the second shows 0.
        DataManager.Instance.AddItemCount(CookItem.COOKITEM.SALAD_OIL, 2);
        Cmd("tap BoatStart");
        List<StartDryPanelItem> items = All<StartDryPanelItem>().Where(i => i.gameObject.activeSelf).ToList();
        Assert.Equal(DataManager.Instance.GetStageItemList(BoatItem.BOAT_ITEM.STAGE_1).Count, items.Count);
        Assert.Equal("2", items[0].countLabel.text);
        Assert.Equal("0", items[1].countLabel.text);
        Assert.Same(GameManager.Instance.GetEiTextureManager().GetItemTexture(CookItem.COOKITEM.SALAD_OIL), items[0].uiTexture.mainTexture);

        // dryStart begins the round: both start panels close, the in-game panel opens and 12 rays
        // spawn for stage 1.
        Cmd("tap dryStart");
        CloseCameraDesc();
        Assert.True(GameManager.Instance.IsDryStart());
        Assert.Equal(BoatItem.BOAT_ITEM.STAGE_1, GameManager.Instance.GetStage());
        Assert.Null(Active("StartPanel"));
        Assert.Null(Active("StartDryPanel"));
        Assert.NotNull(Active("InGamePanel"));
        Assert.Equal(12, Rays().Count);
        WeatherManager.WEATHER weather = GameManager.Instance.GetWeatherManager().GetWeather();
        // The weather background is matched by name prefix, so an instance whose name extends the
        // prefab's still counts.
        Assert.Contains(Engine.SceneObjects(), g => g != null && g.name.StartsWith(GameManager.Instance.GetWeatherManager().backGroundList[(int)weather].name));
        AudioSource env = Find<SoundManager>().environmentSource;
        Assert.True(env.isPlaying);

        int dry = GameManager.Instance.GetTimeManager().GetDryTime();
        // Moving the start time 5.5 s back leaves dry - 5 whole seconds after a frame, shown as hh
        // mm ss with spaces turned into colons; for example, dry 3600 gives 3595, which is
        // 00:59:55.
        DataManager.Instance.SetStartDryTime(DateTime.UtcNow.AddSeconds(-5.5));
        Step(Frame, Frame);
        int left = dry - 5;
        string time = LabelOf("TimeLabel").text.Replace(' ', ':');
        Assert.Equal(string.Format("{0:D2}:{1:D2}:{2:D2}", left / 3600, left / 60 % 60, left % 60), time);
    }

    [Fact]
    public void RaysDryAreCollectedByPullOrPipeAndTheResultListsTheCatch()
    {
        ToQuietLobby();
        Cmd("tap BoatStart");
        Cmd("tap dryStart");
        CloseCameraDesc();
        // The raw rays are kept so the dried kinds can be gathered from each ray's change list
        // before the rays turn.
        List<EiObject> raw = Rays();
        Assert.Equal(BoatItem.BOAT_ITEM.STAGE_0, GameManager.Instance.GetStage());
        HashSet<EiObject.EI_INDEX> driedKinds = new HashSet<EiObject.EI_INDEX>(
            raw.SelectMany(r => r.eiChangeInfo.Select(c => c.eiPrefab.GetComponent<EiObject>().index)));

        int dry = GameManager.Instance.GetTimeManager().GetDryTime();
        // Setting the start one second past the full dry time ends drying, and 2 s of 0.05 s
        // frames (40 frames) give every ray time to change.
        DataManager.Instance.SetStartDryTime(DateTime.UtcNow.AddSeconds(-dry - 1));
        Step(2f, 0.05f);
        // Rays still fading out are left out; the rest must match the raw count and each must be a
        // kind from the change lists.
        List<EiObject> rays = Rays().Where(r => r != null && !r.IsFadeOut()).ToList();
        Assert.Equal(raw.Count, rays.Count);
        foreach (EiObject r in rays)
        {
            Assert.True(r.IsChangedEi());
            Assert.Contains(r.index, driedKinds);
        }

        GameObject red = Find<CollectPipe>().redButton;
        bool blinked = false;
        // The pipe's red button is polled for up to 3 s until it shows at least once.
        for (int i = 0; i < 30 && !blinked; i++) { Step(0.1f); blinked = red.activeSelf; }
        Assert.True(blinked);

        // Touch a dried ray and pull it down.
        EiObject target = rays[0];
        int coins = DataManager.Instance.GetUserCoin();
        int exp = DataManager.Instance.GetUserExp();
        // The ray's world position is turned into screen pixels for the touch commands; moving 150
        // px down and waiting 0.4 s before lifting is the pull.
        Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
        Cmd(string.Format("touch {0} {1}", (int)p.x, (int)p.y));
        Cmd(string.Format("move {0} {1}", (int)p.x, (int)p.y - 150));
        Cmd("wait 0.4");
        Cmd("lift");
        Assert.True(target.IsFallInBox());
        // A pulled ray pays its own coinPoint and expPoint at once, and it is counted in both the
        // statistics and the collection.
        Assert.Equal(coins + target.coinPoint, DataManager.Instance.GetUserCoin());
        Assert.Equal(exp + target.expPoint, DataManager.Instance.GetUserExp());
        Assert.True(StatisticsManager.Instance.GetEiCount(target.index) >= 1);
        Assert.True(DataManager.Instance.IsCollectEi(target.index));

        // The pipe collects the rest.
        Cmd("tap CollectPipe");
        // The pipe drops every remaining ray into the box, so the round's totals are the sums over
        // the dried rays.
        Assert.All(rays, r => Assert.True(r.IsFallInBox()));
        int totalCoins = rays.Sum(r => r.coinPoint), totalExp = rays.Sum(r => r.expPoint);
        bool levelUp = false;
        // Up to 100 steps of 0.2 s wait for the result's back button; any level-up window met on
        // the way is closed and noted.
        for (int i = 0; i < 100 && Active("resultBack") == null; i++)
        {
            if (Active("levelClose") != null) { levelUp = true; Cmd("tap levelClose"); }
            Step(0.2f);
        }
        // A level-up is expected exactly when the round's experience exceeds expTable[0]: with a
        // value of 100, 100 exp gives none and 101 gives one.
        Assert.Equal(totalExp > GameManager.Instance.GetExpManager().expTable[0], levelUp);
        Assert.False(GameManager.Instance.IsDryStart());
        ResultPanel result = Find<ResultPanel>();
        List<EiResultItem> rows = All<EiResultItem>();
        // There is one result row per distinct kind caught; the first score item shows the total
        // exp and the second the total coins.
        Assert.Equal(rays.Select(r => r.index).Distinct().Count(), rows.Count);
        List<ResultScoreItem> scores = All<ResultScoreItem>();
        Assert.Equal(totalExp.ToString(), scores[0]._label.text);
        Assert.Equal(totalCoins.ToString(), scores[1]._label.text);
        // For mission ids 0 to 99, the clear list must hold exactly those whose condition is met.
        for (int i = 0; i < 100; i++)
        {
            Assert.Equal(MissionManager.Instance.CheckMissionComplete(i), MissionManager.Instance.GetMissionClearList().Contains(i));
        }

        Cmd("tap resultBack");
        Assert.NotNull(Active("StartPanel"));
        Assert.Null(Active("InGamePanel"));
        // The engine's == makes a destroyed panel compare equal to null, which shows the result
        // panel is gone.
        Assert.True(result == null);
    }

    [Fact]
    public void LateInTheRoundAFlyFeedsOnARayAndThreeTapsSwatIt()
    {
        ToQuietLobby();
        EnemySpawnManager enemies = Find<EnemySpawnManager>();
        // All four weather chances are set to 1, so a fly can spawn whatever the weather turns out
        // to be.
        enemies.fineAppearProbablity = enemies.cloudAppearProbablity = 1;
        enemies.rainAppearProbablity = enemies.thunderAppearProbablity = 1;
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1);
        CloseCameraDesc();
        int dry = GameManager.Instance.GetTimeManager().GetDryTime();

        // At 70% of the dry time, a full check interval plus 1 s passes.
        DataManager.Instance.SetStartDryTime(DateTime.UtcNow.AddSeconds(-0.7 * dry));
        Step(enemies.checkTime + 1);
        Assert.Equal(0, enemies.GetFlyCount());              // not before three quarters
        // At 80%, no fly has come 0.2 s before checkTime has passed, and one has come 0.2 s after
        // it.
        DataManager.Instance.SetStartDryTime(DateTime.UtcNow.AddSeconds(-0.8 * dry));
        Step(enemies.checkTime - 0.2f);
        Assert.Equal(0, enemies.GetFlyCount());
        Step(0.4f);
        Assert.Equal(1, enemies.GetFlyCount());

        // This allows up to 20 s for the fly to land, which shows as a ray of kind MUSIKUI.
        for (int i = 0; i < 200 && !Rays().Any(r => r.index == EiObject.EI_INDEX.MUSIKUI); i++) Step(0.1f);
        Assert.Contains(Rays(), r => r.index == EiObject.EI_INDEX.MUSIKUI);

        FlyObject fly = All<FlyObject>()[0];
        int kills = StatisticsManager.Instance.GetKillFlyObjectCount();
        // The fly is tapped three times, 0.05 s apart, and its screen point is recomputed before
        // each tap.
        for (int tap = 0; tap < 3; tap++)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(fly.transform.position);
            Cmd(string.Format("touch {0} {1}", (int)p.x, (int)p.y));
            Cmd("lift");
            Cmd("wait 0.05");
        }
        Step(1.5f);
        // The engine's == shows the fly has been destroyed, and the kill count rises by exactly
        // one.
        Assert.True(fly == null);
        Assert.Equal(kills + 1, StatisticsManager.Instance.GetKillFlyObjectCount());
    }

    [Fact]
    public void TheShopWhileDryingSellsCookItemsAndFans()
    {
        ToQuietLobby();
        Cmd("tap ShopButton");                              // not drying: the ticket shop
        Assert.NotNull(Active("YamiTicketPanel"));
        Cmd("tap ticketClose");
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1);
        CloseCameraDesc();
        // While drying, the same ShopButton opens the cook shop instead.
        Cmd("tap ShopButton");
        Assert.NotNull(Active("CookShopPanel"));

        // Too few coins: the buy-coins question.
        CookItem first = Find<SelectCookPanel>().GetSelectItem() as CookItem;
        // The first cook item costs more than the player has, so buying asks whether to buy coins,
        // and answering no leaves the coins unchanged.
        Assert.True(first.coinCost > DataManager.Instance.GetUserCoin());
        Cmd("tap BuyCook");
        PopupMessagePanel ask = All<PopupMessagePanel>().Single();
        Assert.Equal(ask.coinBuyText.desc, ask._messageLabel.text);
        Cmd("tap no");

        DataManager.Instance.AddCoin(1000);
        TimeManager time = GameManager.Instance.GetTimeManager();
        // Paging right continues until the fan is selected, at most 40 pages, each with Page's
        // wait.
        for (int i = 0; i < 40 && (Find<SelectCookPanel>().GetSelectItem() as CookItem).cookIndex != CookItem.COOKITEM.TENGUNO_UCHIWA; i++) Page("CookRight");
        CookItem fan = Find<SelectCookPanel>().GetSelectItem() as CookItem;
        Assert.Equal(fan.name, Active("CookDesc").GetComponent<ItemDescChanger>().nameLabel.text);
        // Time left is read just before buying; the fan's warp time must be half of it to within a
        // second, so 1000 s left allows 499 to 501.
        int left = time.GetDryTime() - (int)time.GetElapseSecond();
        Cmd("tap BuyCook");
        Assert.Equal(1000 - fan.coinCost, DataManager.Instance.GetUserCoin());
        Assert.Equal(fan.itemCount, DataManager.Instance.GetItemCount(CookItem.COOKITEM.TENGUNO_UCHIWA));
        Assert.InRange(time.GetAddWarfTime(), (int)(left * 0.5f) - 1, (int)(left * 0.5f) + 1);
        Assert.True(Camera.main.GetComponent<MainCamara>().flashWidget.gameObject.activeSelf);
        Assert.Null(Active("CookShopPanel"));

        // Both stage-0 items: the effect plays and the mission for them is cleared.
        Cmd("tap ShopButton");
        // Effects are counted by name prefix before and after buying mirin, and exactly one more
        // effect_water object must appear.
        int effects = Engine.SceneObjects().Count(g => g != null && g.name.StartsWith("effect_water"));
        for (int i = 0; i < 40 && (Find<SelectCookPanel>().GetSelectItem() as CookItem).cookIndex != CookItem.COOKITEM.MIRIN; i++) Page("CookLeft");
        Cmd("tap BuyCook");
        Assert.Equal(effects + 1, Engine.SceneObjects().Count(g => g != null && g.name.StartsWith("effect_water")));
        // The item one page right of mirin is bought as well, and mission 2 must then be cleared.
        Cmd("tap ShopButton");
        Page("CookRight");
        Cmd("tap BuyCook");
        Assert.Contains(2, MissionManager.Instance.GetMissionClearList());

        // A fan: coins for drying time.
        Step(5f);
        // The dry-item panel's current selection is the fan that BuyFan buys, and its cost comes
        // off the coins.
        DryItem small = Find<SelectDryItemPanel>().GetSelectItem() as DryItem;
        int coins = DataManager.Instance.GetUserCoin();
        double before = time.GetElapseSecond();
        Cmd("tap BuyFan");
        Step(5f);
        Assert.Equal(coins - small.coinCost, DataManager.Instance.GetUserCoin());
        // Elapsed drying time must grow by at least 19 s across the purchase and the 5 s of steps,
        // which is 20 s less one second of slack.
        Assert.True(time.GetElapseSecond() >= before + 20 - 1, "a fan should speed drying");
    }

    [Fact]
    public void DarkModeTurnsTheBoxOverAndStartsWithTheChosenTickets()
    {
        ToQuietLobby();
        Page("BoatRight");
        BoatItem boat = CentredBoat();
        // Dark mode shows the first dark text in place of the boat description; after 1.5 s the
        // window sprite, the character sprite (its name plus "_dark") and the name label have all
        // switched.
        Cmd("tap DarkButton");
        Assert.NotNull(Active("YamiText1"));
        Assert.Null(Active("BoatDesc"));
        Step(1.5f);
        Assert.Equal("ui_yami_message_black", Active("window").GetComponent<UISprite>().spriteName);
        Assert.Equal(boat.GetCharacterSpriteName() + "_dark", boat.transform.FindChild("character").FindChild("sprite").GetComponent<UISprite>().spriteName);
        Assert.Equal(boat.yamiName, Find<YamiMessageBox>()._nameLabel.text);
        Cmd("tap YamiNext");
        Assert.NotNull(Active("YamiText2"));

        Cmd("tap YamiStart");                               // no tickets: buy some?
        PopupMessagePanel ask = All<PopupMessagePanel>().Single();
        Assert.Equal(ask.ticketBuyText.desc, ask._messageLabel.text);
        Cmd("tap no");

        // With 39 tickets, the ticket popup holds 12 entries, and its first tap selects an entry
        // starting with 02.
        DataManager.Instance.AddTicket(39);
        Step(0.2f);
        UIPopupList list = Active("TicketPopup").GetComponent<UIPopupList>();
        Assert.Equal(12, list.items.Count);
        Cmd("tap TicketPopup");
        Assert.StartsWith("02", list.selection);
        // More tickets than the count list's 12 entries: all show, nothing throws.
        Assert.DoesNotContain("Exception", Cmd("tap TicketCountButton"));
        Cmd("tap ticket12");                                // the pick is the count YamiStart starts with
        Assert.StartsWith("12", list.selection);
        Cmd("tap YamiStart");
        Assert.NotNull(Active("StartDryPanel"));
        // Starting with 12 tickets counts 12 dark plays, spawns 12 rare rays of stage 1's rare
        // kind, and leaves 39 - 12 = 27 tickets.
        Assert.Equal(12, StatisticsManager.Instance.GetUraFishingCount());
        Cmd("tap dryStart");
        CloseCameraDesc();
        List<EiObject> rays = Rays();
        EiObject.EI_INDEX rare = Find<EiSpawnManager>().stageInfomation[1].rareEiPrefab.GetComponent<EiObject>().index;
        Assert.Equal(12, rays.Count(r => r.bRareEi && r.index == rare));
        Assert.Equal(27, DataManager.Instance.GetTicketCount());
    }

    [Fact]
    public void TicketsAndCoinsAreAskedOfTheStoreWhichAnswersUnpaidOrTimesOut()
    {
        ToQuietLobby();
        Cmd("tap ShopButton");
        // The wait panel stays until the store answers; purchases answer unpaid by default, so
        // after 0.5 s the failure message shows and no ticket is added.
        Cmd("tap buyTicket");
        Assert.NotNull(Active("WaitPanel"));
        Step(0.5f, Frame);
        Assert.Null(Active("WaitPanel"));
        PopupMessagePanel fail = All<PopupMessagePanel>().Single();
        Assert.Equal(fail.buyFailMessage, fail._messageLabel.text);
        Assert.Equal(0, DataManager.Instance.GetTicketCount());
        Cmd("tap ok");

        GoogleIAB.SetTestPurchaseResult(null);              // no answer at all
        Cmd("tap ticketCoin0");
        WaitPanel wait = Find<WaitPanel>();
        // With no answer, the wait panel stays until maxWaitTime: still up 0.5 s before it, gone
        // 0.5 s after it, with the timeout message in its place.
        Step(wait.maxWaitTime - 0.5f);
        Assert.NotNull(Active("WaitPanel"));
        Step(1f);
        Assert.Null(Active("WaitPanel"));
        PopupMessagePanel timeout = All<PopupMessagePanel>().Single();
        Assert.Equal(timeout.timeoutMessage, timeout._messageLabel.text);
        Cmd("tap ok");

        // A paid answer for the pack one page right adds 10 tickets and plays the count animation,
        // which has finished after 6 s.
        GoogleIAB.SetTestPurchaseResult(true);
        Page("ticketRight");
        Cmd("tap buyTicket");
        Step(0.5f, Frame);
        Assert.Equal(10, DataManager.Instance.GetTicketCount());
        YamiTicketAnimationPanel anim = Find<YamiTicketAnimationPanel>();
        Assert.Equal(string.Format(anim.textFormat, 10), anim.countLabel.text);
        Assert.True(anim.IsPlaying());
        Step(6f);
        Assert.False(anim.IsPlaying());
        Assert.True(anim.labelSet.activeSelf);
        Cmd("tap animClose");
        Assert.Null(Active("YamiTicketAnimationPanel"));
        Assert.Null(Active("WaitPanel"));
    }
}
