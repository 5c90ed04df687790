// One test per job, from the collection book to the debug text, through the start's scenes and commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class JobTests2 : GameTest
{
    /// <summary>
    /// Taps the camera description's close button only when it is active, so calling this when the
    /// description never appeared does nothing. Each test that starts a round calls it before
    /// touching anything else.
    /// </summary>
    static void CloseCameraDesc()
    {
        if (Active("cameraDescClose") != null) Cmd("tap cameraDescClose");
    }

    /// <summary>
    /// Marks a ray kind as caught without playing a round. The GameObject is deactivated before
    /// AddComponent, so Unity runs no Awake or OnEnable on the new EiObject. Only its index and the
    /// DataManager notification matter, and the object is returned still inactive.
    /// </summary>
    static EiObject Caught(EiObject.EI_INDEX index)
    {
        GameObject go = new GameObject(index.ToString());
        go.SetActive(false);
        EiObject ei = go.AddComponent<EiObject>();
        ei.index = index;
        DataManager.Instance.NotifyCollectEi(ei);
        return ei;
    }

    [Fact]
    public void TheBookListsTypesAndPagesShowsDetailsAndReadingClearsNewMarks()
    {
        ToQuietLobby();
        Caught(EiObject.EI_INDEX.HAJIMETENOEI);
        Caught(EiObject.EI_INDEX.HIMONOMODOKI);
        Step(Frame, Frame);
        Assert.NotNull(Active("CollectButton/newIcon"));

        Cmd("tap CollectButton");
        // Two of the four kinds in the first group are caught, so it reads "2/4" and carries a new
        // mark. The base group has caught nothing, so it shows "0/7" and no mark.
        Assert.Equal("2/4", Active("HAJIMETE_EI/count").GetComponent<UILabel>().text);
        Assert.NotNull(Active("HAJIMETE_EI/new"));
        Assert.Equal("0/7", Active("BASE_EI/count").GetComponent<UILabel>().text);
        Assert.Null(Active("BASE_EI/new"));

        Cmd("tap HAJIMETE_EI");
        Assert.Null(Active("menu"));
        Assert.Null(Active("zukanRight"));                   // one page of four
        // On the page, slots 0 and 2 hold the two rays caught above. An uncaught slot must show
        // its question mark and a black texture, and a caught one a white texture.
        bool[] collected = { true, false, true, false };
        for (int i = 0; i < 4; i++)
        {
            CollectItemUI slot = Active("page 0/slot" + i).GetComponent<CollectItemUI>();
            Assert.Equal(!collected[i], slot.questionMark.activeSelf);
            Color shade = collected[i] ? Color.white : Color.black;
            // Only r, g and b are compared, so the texture's alpha plays no part in the shade
            // check.
            Assert.True(slot._texture.color.r == shade.r && slot._texture.color.g == shade.g && slot._texture.color.b == shade.b);
        }
        Assert.True(Active("page 0/slot0").GetComponent<CollectItemUI>().newIcon.activeSelf);

        // An entry without a new icon checks and takes a tap all the same.
        Active("page 0/slot2").GetComponent<CollectItemUI>().newIcon = null;
        // Capture returns the log text written while the half second runs. With slot 2's newIcon
        // set to null, the per-frame check must log no exception.
        Assert.DoesNotContain("Exception", Capture(() => Step(0.5f)));
        Assert.DoesNotContain("Exception", Cmd("tap page 0/slot2"));
        ZukanDetailPanel detail = Find<ZukanDetailPanel>();
        EiObject modoki = Prefabs.Ei[(int)EiObject.EI_INDEX.HIMONOMODOKI].GetComponent<EiObject>();
        Assert.Equal(modoki.eiName, detail.nameLabel.text);
        Assert.Equal(modoki.eiDesc, detail.descLabel.text);
        // The number label formats the index from ConvertEiIndexForCollect with the panel's
        // numberFormat, not the raw enum value.
        Assert.Equal(string.Format(detail.numberFormat, DataManager.Instance.ConvertEiIndexForCollect(EiObject.EI_INDEX.HIMONOMODOKI)), detail.numberLabel.text);
        // Opening the detail clears the new flag of the viewed kind only. The first kind, still
        // unread, keeps its flag.
        Assert.False(DataManager.Instance.IsNewCollectEi(EiObject.EI_INDEX.HIMONOMODOKI));
        Assert.True(DataManager.Instance.IsNewCollectEi(EiObject.EI_INDEX.HAJIMETENOEI));
        Cmd("tap page 0/slot1");                             // not collected: still the same detail
        Assert.Equal(modoki.eiName, detail.nameLabel.text);

        Cmd("tap zukanBack");
        Assert.NotNull(Active("menu"));
        Cmd("tap BASE_EI");
        Assert.NotNull(Active("zukanRight"));                // seven make two pages
        Page("zukanRight");
        // After one page right, the grid's UICenterOnChild must be centred on the object named
        // "page 1", the second page.
        Assert.Equal("page 1", Find<CollectPanel>()._uiGrid.GetComponent<UICenterOnChild>().centeredObject.name);
        Cmd("tap zukanBack");
        // The first back returns from the page to the group menu and the second closes the book.
        Cmd("tap zukanBack");
        Assert.Null(Active("CollectPanel"));
    }

    [Fact]
    public void MissionsAreCheckedAfterARoundAndRaiseThePortsGrade()
    {
        ToQuietLobby();
        // Twenty-nine plays are added by hand, so starting one round makes the thirtieth, which
        // mission 3 is expected to need.
        for (int i = 0; i < 29; i++) StatisticsManager.Instance.AddTotalPlayCount();
        StartDrying(BoatItem.BOAT_ITEM.STAGE_0);               // the 30th play
        CloseCameraDesc();
        // Mission 3 is not cleared while the round runs; only FinishRound puts it on the clear
        // list.
        Assert.DoesNotContain(3, MissionManager.Instance.GetMissionClearList());
        FinishRound();
        Assert.Contains(3, MissionManager.Instance.GetMissionClearList());
        Assert.NotNull(Active("MissionButton/newIcon"));

        Cmd("tap MissionButton");
        // Opening the panel hides the lobby button's new icon, but mission 3's own new mark still
        // shows until the panel closes.
        Assert.Null(Active("MissionButton/newIcon"));
        // The label shows ten times the stored point of mission 3. For example, a missionPoint[3]
        // of 5 must read "50", assuming mission 3 is the only clear.
        Assert.Equal((10 * MissionManager.Instance.missionPoint[3]).ToString(), Active("missionPoint").GetComponent<UILabel>().text);
        Assert.NotNull(Active("mission03/clear"));
        Assert.NotNull(Active("mission03/new"));
        Assert.Null(Active("mission04/clear"));
        Cmd("tap missionClose");
        // Closing the panel clears the new state, so on the second opening mission 3 keeps its
        // clear mark but loses its new mark.
        Assert.False(MissionManager.Instance.IsNewClearMission());
        Cmd("tap MissionButton");
        Assert.NotNull(Active("mission03/clear"));
        Assert.Null(Active("mission03/new"));
        Cmd("tap missionClose");

        Cmd("tap MinatoButton");
        OrenoMinatoPanel port = Find<OrenoMinatoPanel>();
        int points = MissionManager.Instance.GetMissionPoint();
        // Finds the highest grade whose requirePoint times ten the points reach. With requirements
        // 0, 3 and 8 and 40 points, the products are 0, 30 and 80, so grade ends at 1. Starting at
        // -1 leaves it at -1 if not even grade 0 is met, which the next assertion rules out.
        int grade = -1;
        while (grade + 1 < port.minatoGradeTable.Length && port.minatoGradeTable[grade + 1].requirePoint * 10 <= points) grade++;
        Assert.True(grade >= 0);
        Assert.Equal(grade, DataManager.Instance.GetMinatoClickLevel());
        Assert.True(port.objectList[0].minatoObjectList[0].activeSelf);
        // Exactly one popup must exist, and it carries the text of grade 0.
        PopupMessagePanel popup = All<PopupMessagePanel>().Single();
        Assert.Equal(port.minatoGradeTable[0].text, popup._autoMessageLabel.text);
        Assert.True(port.leftNewArrow.activeSelf || port.rightNewArrow.activeSelf);
        Cmd("tap PopupMessagePanel");
        // Unity's overloaded == reports a destroyed object as null, while Assert.Null checks only
        // the reference. Comparing with == is how the test sees that the tap destroyed the popup.
        Assert.True(popup == null);
        bool bar = port.pointBar.activeSelf;
        // Tapping the port panel itself flips the point bar, whichever state it was in.
        Cmd("tap OrenoMinatoPanel");
        Assert.Equal(!bar, port.pointBar.activeSelf);
    }

    [Fact]
    public void TheCameraCapturesTheScreenAndSharesItToTheAlbumAndThePost()
    {
        ToQuietLobby();
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1);
        CloseCameraDesc();
        Cmd("tap CameraButton");
        // Two frames pass before the checks; by then the in-game panel is hidden and the capture
        // is on the screenshot panel.
        Step(Frame, Frame);
        Assert.Null(Active("InGamePanel"));
        ScreenShotPanel shot = Find<ScreenShotPanel>();
        Assert.NotNull(shot);
        Texture2D picture = shot.uiTexture.mainTexture as Texture2D;
        Assert.NotNull(picture);
        // The capture is as wide as the screen.
        Assert.Equal(Screen.width, picture.width);

        Cmd("tap next");
        Assert.NotNull(Active("share"));
        // The share screen shows the same Texture2D instance as the capture, not a copy.
        Assert.Same(picture, Find<SocialUploadPanel>().uiTexture.mainTexture);
        Assert.True(Active("facebook").GetComponent<UICheckbox>().isChecked);
        // Both the Facebook and album checkboxes start checked.
        Assert.True(Active("album").GetComponent<UICheckbox>().isChecked);
        Assert.Contains("Rays at dusk", Cmd("type comment Rays at dusk"));   // SocialInputBox logs it
        string upload = Cmd("tap upload");
        Assert.True(upload.Contains("GalleryRefresh"), upload);
        // The photo must land under Root/DCIM/Camera as exactly one .jpg. Its first two bytes are
        // checked against the JPEG start-of-image marker FF D8.
        string album = Path.Combine(Root, "DCIM", "Camera");
        string[] photos = Directory.GetFiles(album, "*.jpg");
        Assert.Single(photos);
        byte[] jpeg = File.ReadAllBytes(photos[0]);
        Assert.True(jpeg.Length > 4 && jpeg[0] == 0xFF && jpeg[1] == 0xD8);

        // The post finishes later than the tap, so this polls in 0.1 s steps, up to 3 s, until the
        // social count leaves zero.
        for (int i = 0; i < 30 && StatisticsManager.Instance.GetSocialCount() == 0; i++) Step(0.1f);
        Assert.Equal(1, StatisticsManager.Instance.GetSocialCount());
        // The posted comment is written to the outbox, in a file named by service and that
        // service's post count.
        Assert.Equal("Rays at dusk", File.ReadAllText(Path.Combine(Application.persistentDataPath, "outbox", "facebook_1.txt")));
        PopupMessagePanel done = All<PopupMessagePanel>().Single();
        Assert.Equal(done.uploadSuccessMessage, done._messageLabel.text);
        Assert.Null(Active("WaitPanel"));
        Assert.Null(Active("ScreenShotPanel"));
        Cmd("tap ok");
        Assert.NotNull(Active("InGamePanel"));

        // A second share of the run posts too; Twitter alone logs in, posts and ends on its reply,
        // and a closed share screen no longer answers.
        string outbox = Path.Combine(Application.persistentDataPath, "outbox");
        // The first pass is Facebook's second post, and the next two are Twitter's first and
        // second. The expected file name therefore follows each service's own count.
        foreach (string post in new[] { "facebook_2", "twitter_1", "twitter_2" })
        {
            Cmd("tap CameraButton");
            Step(Frame, Frame);
            Cmd("tap next");
            // Only the Twitter passes tap the twitter checkbox before typing.
            if (post.StartsWith("twitter")) Cmd("tap twitter");
            Cmd("type comment More rays");
            Cmd("tap upload");
            // A fixed second takes the place of the polling loop above; the outbox file and the
            // success popup must exist after it.
            Step(1f);
            Assert.Equal("More rays", File.ReadAllText(Path.Combine(outbox, post + ".txt")));
            done = All<PopupMessagePanel>().Single();
            Assert.Equal(done.uploadSuccessMessage, done._messageLabel.text);
            Assert.Null(Active("WaitPanel"));
            Cmd("tap ok");
        }
    }

    [Fact]
    public void AQuitRoundComesBackOnTheNextLaunch()
    {
        ToQuietLobby();
        Page("BoatRight");
        Cmd("tap BoatStart");
        Cmd("tap dryStart");
        CloseCameraDesc();
        // The rays are keyed as "ingame index:kind" and sorted by index, so the comparison after
        // relaunch does not depend on the order Rays() returns.
        List<string> before = Rays().OrderBy(r => r.GetIngameIndex()).Select(r => r.GetIngameIndex() + ":" + r.index).ToList();
        WeatherManager.WEATHER weather = GameManager.Instance.GetWeatherManager().GetWeather();
        // The app quits in the middle of the round, with the round not finished.
        Cmd("quit");

        ToLobby();
        Assert.True(GameManager.Instance.IsDryStart());
        Assert.Equal(BoatItem.BOAT_ITEM.STAGE_1, GameManager.Instance.GetStage());
        Assert.Equal(weather, GameManager.Instance.GetWeatherManager().GetWeather());
        // After relaunch, every ray comes back with the same index and kind, and the in-game panel
        // shows instead of the start panel.
        Assert.Equal(before, Rays().OrderBy(r => r.GetIngameIndex()).Select(r => r.GetIngameIndex() + ":" + r.index).ToList());
        Assert.NotNull(Active("InGamePanel"));
        Assert.Null(Active("StartPanel"));
    }

    [Fact]
    public void SaveDataLastsAcrossLaunchesAndFallsBackToTheBackup()
    {
        ToQuietLobby();
        DataManager data = DataManager.Instance;
        data.AddCoin(321);
        data.AddTicket(4);
        data.AddItemCount(CookItem.COOKITEM.MIRIN, 2);
        Caught(EiObject.EI_INDEX.KUNSEI);
        GameManager.Instance.GetExpManager().AddExp(25);
        // Marks the camera update notice and the bonus as done, so both flags can be checked after
        // relaunch.
        data.CameraUpdateNotifyDone();
        data.UpdateBonus202Done();
        StatisticsManager.Instance.DailyPlayFlagOff();
        // 25 experience must already give a level above zero.
        int level = GameManager.Instance.GetExpManager().GetLevel();
        Assert.True(level > 0);

        // The second launch builds new managers, so DataManager.Instance is fetched again instead
        // of reusing the old reference.
        ToQuietLobby();
        data = DataManager.Instance;
        Assert.False(data.IsFirstGame());
        Assert.Equal(321, data.GetUserCoin());
        Assert.Equal(4, data.GetTicketCount());
        Assert.Equal(2, data.GetItemCount(CookItem.COOKITEM.MIRIN));
        Assert.True(data.IsCollectEi(EiObject.EI_INDEX.KUNSEI));
        Assert.Equal(25, data.GetUserExp());
        Assert.Equal(level, data.GetLevel());
        Assert.Equal(level, GameManager.Instance.GetExpManager().GetLevel());
        // The label shows level + 1 while GetLevel returns level, so the stored level counts from
        // zero.
        Assert.Equal((level + 1).ToString(), Active("LevelLabel").GetComponent<UILabel>().text);
        Assert.True(data.IsCameraUpdateNotify());
        Assert.True(data.IsUpdateBonus202());
        // This launch is not the first game, and no help panel opens.
        Assert.Null(Active("HelpPanel"));

        // A minute on, the backup holds it all; it is what loads when the main file is lost.
        Step(61f, 1f);
        // Sixty-one one-second steps pass before this, so the minute-timed backup has been
        // written. Deleting data.ei then leaves only the backup to load.
        File.Delete(Path.Combine(Application.persistentDataPath, "data.ei"));
        ToLobby();
        data = DataManager.Instance;
        Assert.False(data.IsFirstGame());
        Assert.Equal(321, data.GetUserCoin());
        Assert.Equal(2, data.GetItemCount(CookItem.COOKITEM.MIRIN));
        Assert.True(data.IsCollectEi(EiObject.EI_INDEX.KUNSEI));
        Assert.Equal(25, data.GetUserExp());
        Assert.Equal(level, data.GetLevel());
    }

    [Fact]
    public void PopupsOfEachKindOpenAndCloseThroughThePanelManager()
    {
        ToQuietLobby();
        UiPanelManager panels = GameManager.Instance.GetUiPanelManager();
        StartDrying(BoatItem.BOAT_ITEM.STAGE_1);
        CloseCameraDesc();
        // The round starts with no popup open.
        Assert.False(panels.IsPopupPanel());

        // Yes / no: too few coins for a cook item; yes opens the coin shop.
        Cmd("tap ShopButton");
        Assert.True(panels.IsPopupPanel());                  // the cook shop is a static panel
        Cmd("tap BuyCook");
        PopupMessagePanel ask = All<PopupMessagePanel>().Single();
        // A yes/no popup shows yes and no but not ok.
        Assert.True(ask.yesButton.activeSelf && ask.noButton.activeSelf && !ask.okButton.activeSelf);
        Cmd("tap yes");
        Assert.True(ask == null);
        // Answering yes destroys the popup and opens the coin shop.
        Assert.NotNull(Active("CoinPanel"));

        // OK: the system message of an unpaid purchase.
        Cmd("tap coinPack0");
        // The purchase fails after half a second and a frame. It is shown as an ok-only popup with
        // the system title.
        Step(0.5f, Frame);
        PopupMessagePanel fail = All<PopupMessagePanel>().Single();
        Assert.True(fail.okButton.activeSelf && !fail.yesButton.activeSelf);
        Assert.Equal(fail.systemTitle, fail._titleLabel.text);
        Cmd("tap ok");
        Assert.True(fail == null);
        Cmd("tap coinClose");
        Find<SelectCookPanel>().gameObject.SetActive(false);

        // Auto-close: a plain message goes by itself.
        PopupMessagePanel note = panels.PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE).GetComponent<PopupMessagePanel>();
        // A NONE message has no buttons and must destroy itself within 4 s.
        note.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.NONE, "Notice", "See you");
        Step(4f);
        Assert.True(note == null);

        // Tap to close: the port's grade message.
        Cmd("tap MinatoButton");
        PopupMessagePanel grade = All<PopupMessagePanel>().Single();
        Assert.False(grade.okButton.activeSelf || grade.yesButton.activeSelf || grade.noButton.activeSelf);
        // Five seconds pass and the grade popup is still there, unlike the NONE message, so only a
        // tap closes it.
        Step(5f);
        Assert.True(grade != null);
        Cmd("tap PopupMessagePanel");
        Assert.True(grade == null);
        Cmd("tap minatoClose");
        // With the port closed, the manager reports no popup panel.
        Assert.False(panels.IsPopupPanel());
    }

    /// <summary>
    /// libc imports that point file descriptor 1, the process's standard output, at a file and
    /// back. Passing a null pointer to fflush flushes every C stdio output stream.
    /// </summary>
    [DllImport("libc", SetLastError = true)] static extern int dup(int fd);
    [DllImport("libc", SetLastError = true)] static extern int dup2(int from, int to);
    [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags, int mode);
    [DllImport("libc", SetLastError = true)] static extern int close(int fd);
    [DllImport("libc")] static extern int fflush(IntPtr stream);

    /// <summary>What native code wrote to the process's standard output while the action ran.</summary>
    string NativeOutput(Action action)
    {
        string file = Path.Combine(Root, "native.txt");
        // Managed and C buffers are flushed first, so output from before the action does not land
        // in the file.
        Console.Out.Flush();
        fflush(IntPtr.Zero);
        // dup keeps a copy of the real standard output to restore later.
        int saved = dup(1);
        // On Linux the flags are write-only, create and truncate, so each call reads only its own
        // output. "644" is parsed as octal, giving owner read-write and read for all others.
        int fd = open(file, 1 | 64 | 512, Convert.ToInt32("644", 8));
        Assert.True(fd >= 0);
        // From here, native writes to descriptor 1 go to the file.
        dup2(fd, 1);
        try
        {
            action();
        }
        finally
        {
            // Native output is flushed before descriptor 1 is restored, even when the action
            // throws. Both spare descriptors are closed to avoid leaking them.
            fflush(IntPtr.Zero);
            dup2(saved, 1);
            close(fd);
            close(saved);
        }
        // The file is read only after standard output is back, so everything flushed above is in
        // it.
        return File.ReadAllText(file);
    }

    [Fact]
    public void EachNativeCallReachesTheNativeAdLayer()
    {
        // The test expects each NativeInterface call to print its native function name once the
        // platform reads as iPhone.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Dictionary<string, Action> calls = new Dictionary<string, Action> {
            { "showBannerAd", NativeInterface.banner }, { "hideBannerAd", NativeInterface.hideBanner },
            { "showWallAd", NativeInterface.wall }, { "showIconAd", NativeInterface.icon },
            { "hideIconAd", NativeInterface.hideIcon }, { "showTitleIntersAd", NativeInterface.titleInters },
            { "showIntersAd", NativeInterface.inters }, { "showResultIntersAd", NativeInterface.resultInters } };
        foreach (KeyValuePair<string, Action> call in calls)
        {
            // Trim removes the trailing newline, so each call must print exactly its key.
            Assert.Equal(call.Key, NativeOutput(call.Value).Trim());
        }
    }

    [Fact]
    public void WithDebugOnDebugTextFloatsUpAndGoes()
    {
        // Debug text is on only during the launch, and finally switches it off for later tests
        // even if the launch fails.
        Scenes.DebugText = true;
        try
        {
            ToQuietLobby();
        }
        finally
        {
            Scenes.DebugText = false;
        }
        List<FlowText> shown = All<FlowText>().Where(f => f.gameObject.activeInHierarchy).ToList();
        // The launch itself must have shown a debug line containing "continueDay".
        Assert.Contains(shown, f => f.Text.Contains("continueDay"));
        GameManager.Instance.DebugText("hello debug");
        FlowText hello = All<FlowText>().Single(f => f.gameObject.activeSelf && f.Text == "hello debug");
        // The new line is white and rises over the first second.
        Assert.Equal(Color.white, hello.TextColor);
        float y = hello.transform.localPosition.y;
        Step(1f);
        Assert.True(hello.transform.localPosition.y > y);
        Assert.True(hello.gameObject.activeSelf);
        Step(1.5f);
        // After 2.5 s in all, the line has deactivated itself.
        Assert.False(hello.gameObject.activeSelf);

        // Without debug nothing shows.
        ToQuietLobby();
        GameManager.Instance.DebugText("quiet");
        // After a launch with debug off, no FlowText is active at all.
        Assert.DoesNotContain(All<FlowText>(), f => f.gameObject.activeSelf);
    }
}
