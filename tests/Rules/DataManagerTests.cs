// DataManager's rules: loading with the backup fallback, item arrays padded to 36, collection counts.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks what DataManager loads from ES2 saves and how it keeps and rewrites them. Each test first
/// writes values under tags in the main file, the backup file or both, and only then reads
/// DataManager.Instance, so the load sees exactly those entries. Relaunch drops the loaded state
/// and loads again from disk, and Step advances play time so the periodic backup write can be
/// caught. The first-launch test expects no saved data at its start, so each test begins from empty
/// saves.
/// </summary>
public class DataManagerTests : GameTest
{
    /// <summary>
    /// Tagged ES2 path into the main save file, the first place a value is looked for.
    /// </summary>
    static string MainTag(string tag) { return "data.ei?tag=" + tag; }
    /// <summary>
    /// The same tag in the backup file; a tag found only here is still loaded, as the ticket count
    /// of 7 shows.
    /// </summary>
    static string Backup(string tag) { return "data_old.ei?tag=" + tag; }

    [Fact]
    public void LoadTakesTheMainEntryAndFallsBackToTheBackupWrittenEveryMinute()
    {
        // Coin is saved in both files with different values so the result shows which file wins;
        // tickets, level, collection and dry time exist only in the backup.
        ES2.Save(100, MainTag("my_coin"));
        ES2.Save(999, Backup("my_coin"));
        ES2.Save(7, Backup("yami_ticket_count"));
        // Exp is in both files with the backup larger, 40 against 50, and the load yields 50.
        ES2.Save(40, MainTag("total_exp"));
        ES2.Save(50, Backup("total_exp"));
        ES2.Save(3, Backup("user_level"));
        ES2.Save(new List<int> { 5, 9 }, Backup("total_collect"));
        // A fixed date stored as ticks lets the loaded DateTime be compared exactly.
        long ticks = new DateTime(2020, 1, 2, 3, 4, 5).Ticks;
        ES2.Save(ticks, Backup("start_dry_time"));

        // Instance is first read only after every save above is written.
        DataManager data = DataManager.Instance;
        Assert.Equal(100, data.GetUserCoin());          // main entry wins over the backup
        Assert.Equal(7, data.GetTicketCount());         // only in the backup
        Assert.Equal(50, data.GetUserExp());            // exp keeps the larger of main and backup
        Assert.Equal(3, data.GetLevel());
        Assert.Equal(new List<int> { 5, 9 }, data.GetTotalCollectEiList());
        Assert.Equal(ticks, data.GetStartDryTime().Ticks);
        Assert.False(data.IsFirstGame());
        Assert.Equal(100, data.GetAccumulateCoin());    // never below the balance

        // The backup is written after a minute of frames; with the main file gone it is what loads.
        data.AddCoin(30);
        // In memory the coin is now 130 and the tickets 7 + 2 = 9, neither yet in the backup.
        data.AddTicket(2);
        // After 59 s of play the backup still holds the 999 written above; 2 s more, 61 s in all,
        // and it holds 130, so the write falls between those times.
        Step(59f, 1f);
        Assert.Equal(999, ES2.Load<int>(Backup("my_coin")));
        Step(2f, 1f);
        Assert.Equal(130, ES2.Load<int>(Backup("my_coin")));
        // With the main file gone, the relaunched load can only use the backup.
        File.Delete(Path.Combine(Application.persistentDataPath, "data.ei"));
        Relaunch();
        data = DataManager.Instance;
        Assert.Equal(130, data.GetUserCoin());
        Assert.Equal(9, data.GetTicketCount());
        Assert.Equal(50, data.GetUserExp());
        Assert.False(data.IsFirstGame());
    }

    [Fact]
    public void AFirstLaunchHasNothingAndIsTheFirstGame()
    {
        // Nothing was saved before this read, so every getter shows its empty default, -1 for the
        // click level.
        DataManager data = DataManager.Instance;
        Assert.True(data.IsFirstGame());
        Assert.Equal(0, data.GetUserCoin());
        Assert.Equal(-1, data.GetMinatoClickLevel());
        Assert.Empty(data.GetTotalCollectEiList());
        // The first launch leaves something saved, so the next load is no longer a first game.
        Relaunch();
        Assert.False(DataManager.Instance.IsFirstGame());
    }

    [Fact]
    public void ItemArraysArePaddedTo36AndCountsAreKept()
    {
        // A 30-long item array: index 29 holds 4 and index 1 holds 2, and indexes 30 to 35 do not
        // exist in it.
        int[] saved = new int[30];
        saved[29] = 4;
        saved[1] = 2;
        ES2.Save(saved, MainTag("item_equip_infomation"));
        // The accumulated counts are 20 long and only in the backup.
        int[] accumulated = new int[20];
        accumulated[19] = 6;
        ES2.Save(accumulated, Backup("accumulate_item_count"));

        DataManager data = DataManager.Instance;
        Assert.Equal(4, data.GetItemCount((CookItem.COOKITEM)29));
        Assert.Equal(2, data.GetItemCount((CookItem.COOKITEM)1));
        // Index 35 reads 0 rather than failing, since the load pads each array with zeros to 36.
        Assert.Equal(0, data.GetItemCount((CookItem.COOKITEM)35));
        Assert.Equal(6, data.GetAccumulateItemCount((CookItem.COOKITEM)19));
        Assert.Equal(0, data.GetAccumulateItemCount((CookItem.COOKITEM)35));
        // The padded array is written back, so the backup entry itself is now 36 long.
        Assert.Equal(36, ES2.LoadArray<int>(Backup("accumulate_item_count")).Length);

        // Adding 2 at index 35 raises both the current count and the purchase history by 2, and
        // the main entry is saved at 36.
        data.AddItemCount((CookItem.COOKITEM)35, 2);
        Assert.Equal(2, data.GetItemCount((CookItem.COOKITEM)35));
        Assert.Equal(2, data.GetAccumulateItemCount((CookItem.COOKITEM)35));
        Assert.Equal(36, ES2.LoadArray<int>(MainTag("item_equip_infomation")).Length);

        // Without any purchase history, the history starts from the current counts.
        File.Delete(Path.Combine(Application.persistentDataPath, "data.ei"));
        File.Delete(Path.Combine(Application.persistentDataPath, "data_old.ei"));
        // Both files are gone, then only a 3-long current array {0, 3, 1} is saved, with no
        // history entry anywhere.
        ES2.Save(new int[] { 0, 3, 1 }, MainTag("item_equip_infomation"));
        Relaunch();
        data = DataManager.Instance;
        // The history is copied from the current counts: MIRIN reads 3 and EIYOU_DRINK 1, the
        // values at indexes 1 and 2.
        Assert.Equal(3, data.GetAccumulateItemCount(CookItem.COOKITEM.MIRIN));
        Assert.Equal(1, data.GetAccumulateItemCount(CookItem.COOKITEM.EIYOU_DRINK));
        Assert.Equal(0, data.GetItemCount((CookItem.COOKITEM)35));
        // STAGE_0 counts as bought because both its items, MIRIN and EIYOU_DRINK, now have a
        // history above zero.
        Assert.True(data.IsItemBuyComplete(BoatItem.BOAT_ITEM.STAGE_0));
        Assert.False(data.IsItemBuyComplete(BoatItem.BOAT_ITEM.STAGE_1));

        // The end of a round uses one of each of the stage's items, never below zero.
        GameManager.Instance.SetStage(BoatItem.BOAT_ITEM.STAGE_0, 0);
        // Two round ends on STAGE_0: MIRIN goes 3, 2, 1 and EIYOU_DRINK goes 1, 0, then stays at
        // 0.
        data.DecreaseItemCount();
        data.DecreaseItemCount();
        Assert.Equal(1, data.GetItemCount(CookItem.COOKITEM.MIRIN));
        Assert.Equal(0, data.GetItemCount(CookItem.COOKITEM.EIYOU_DRINK));
        Assert.False(data.IsRemainItem(CookItem.COOKITEM.EIYOU_DRINK));
        // Using items does not lower their history.
        Assert.Equal(3, data.GetAccumulateItemCount(CookItem.COOKITEM.MIRIN));
    }

    [Fact]
    public void CollectionCountsByTypeAndStageAndNewMarks()
    {
        // Six collected kinds that fall 4, 1 and 1 into the HAJIMETE_EI, BASE_EI and BAD_EI types.
        List<int> collected = new List<int> {
            (int)EiObject.EI_INDEX.HAJIMETENOEI, (int)EiObject.EI_INDEX.HAJIMETENOHIMONO,
            (int)EiObject.EI_INDEX.HIMONOMODOKI, (int)EiObject.EI_INDEX.MIRINBOSHI,
            (int)EiObject.EI_INDEX.BASEEI, (int)EiObject.EI_INDEX.KOKUSARI };
        ES2.Save(collected, MainTag("total_collect"));

        DataManager data = DataManager.Instance;
        Assert.Equal(4, data.GetCollectTypeCount(DataManager.COLLECT_TYPE.HAJIMETE_EI));
        // A count of 4 completes HAJIMETE_EI, while a count of 1 leaves BASE_EI and BAD_EI
        // incomplete.
        Assert.True(data.IsCollectTypeComplete(DataManager.COLLECT_TYPE.HAJIMETE_EI));
        Assert.Equal(1, data.GetCollectTypeCount(DataManager.COLLECT_TYPE.BASE_EI));
        Assert.False(data.IsCollectTypeComplete(DataManager.COLLECT_TYPE.BASE_EI));
        Assert.Equal(1, data.GetCollectTypeCount(DataManager.COLLECT_TYPE.BAD_EI));
        Assert.False(data.IsCollectTypeComplete(DataManager.COLLECT_TYPE.BAD_EI));
        Assert.Equal(0, data.GetCollectTypeCount(DataManager.COLLECT_TYPE.MANTA));
        Assert.True(data.IsStageCollectClear(0));
        Assert.False(data.IsStageCollectClear(1));
        Assert.False(data.IsStageCollectClear(2));
        Assert.Equal(1, data.GetEiCollectCount(1));

        // A catch: the book gets it once (new), the round's list every time.
        GameObject icon = new GameObject("newIcon");
        // The icon starts hidden, so turning on shows that a new kind was caught.
        icon.SetActive(false);
        data.SetNewCollectIcon(icon);
        EiObject ray = Ray(EiObject.EI_INDEX.KUNSEI);
        // The same ray is caught twice: the book grows once, from 6 to 7, and the round's list
        // twice, from 0 to 2.
        data.NotifyCollectEi(ray);
        data.NotifyCollectEi(ray);
        Assert.Equal(7, data.GetTotalCollectEiList().Count);
        Assert.Equal(2, data.GetCollectEiList().Count);
        Assert.True(data.IsNewCollectEi(EiObject.EI_INDEX.KUNSEI));
        Assert.True(data.IsNewCollectEiIngame(EiObject.EI_INDEX.KUNSEI));
        Assert.True(icon.activeSelf);
        // BASE_EI goes from 1 to 2, so KUNSEI is counted in that type.
        Assert.Equal(2, data.GetCollectTypeCount(DataManager.COLLECT_TYPE.BASE_EI));
        // Reading the kind clears its new mark and hides the icon again.
        data.ReadNewCollectEi(EiObject.EI_INDEX.KUNSEI);
        Assert.False(data.IsNewCollectEi(EiObject.EI_INDEX.KUNSEI));
        Assert.False(icon.activeSelf);

        // A new round clears the round's catch and gains, not the book.
        data.AddCoin(10);
        // The 10 coins just added are both the round's gain and part of the balance; Reset clears
        // the gain and the round's catch but keeps the balance and the book.
        data.Reset();
        Assert.Empty(data.GetCollectEiList());
        Assert.Equal(0, data.GetCurrentUserCoin());
        Assert.Equal(10, data.GetUserCoin());
        // The book of 7 survives a relaunch, and the round's list starts empty.
        Relaunch();
        Assert.Equal(7, DataManager.Instance.GetTotalCollectEiList().Count);
        Assert.Empty(DataManager.Instance.GetCollectEiList());
    }

    /// <summary>
    /// Builds a bare catch for NotifyCollectEi: the object is made inactive before AddComponent, so
    /// Unity does not run the new component's Awake, and only its index is set.
    /// </summary>
    static EiObject Ray(EiObject.EI_INDEX index)
    {
        GameObject go = new GameObject(index.ToString());
        go.SetActive(false);
        EiObject ei = go.AddComponent<EiObject>();
        ei.index = index;
        return ei;
    }
}
