// PopupMessagePanel (each kind, the system messages, the buy-coins / buy-tickets questions) and the
// purchase listener (unpaid answer, test-set success).
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PopupMessagePanelTests : GameTest
{
    /// <summary>
    /// Asks the panel manager for a new POPUP_MESSAGE panel and returns its PopupMessagePanel
    /// component. Each section below calls this again after the previous panel has been destroyed.
    /// </summary>
    static PopupMessagePanel NewPopup()
    {
        return GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE).GetComponent<PopupMessagePanel>();
    }

    /// <summary>
    /// Checks the active state of the three buttons in a fixed order: ok, then yes, then no. For
    /// example, Buttons(p, false, true, true) means only yes and no are shown.
    /// </summary>
    static void Buttons(PopupMessagePanel p, bool ok, bool yes, bool no)
    {
        Assert.Equal(ok, p.okButton.activeSelf);
        Assert.Equal(yes, p.yesButton.activeSelf);
        Assert.Equal(no, p.noButton.activeSelf);
    }

    [Fact]
    public void EachKindShowsItsPartsAndClosesItsOwnWay()
    {
        ToQuietLobby();
        UiPanelManager panels = GameManager.Instance.GetUiPanelManager();
        // Collects every value passed to the popups' callbacks across the whole test, so the order
        // of answers can be checked at the end.
        List<bool> answers = new List<bool>();

        // Auto-close: the message alone, gone after 3.5 s.
        PopupMessagePanel p = NewPopup();
        p.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.NONE, "T1", "auto", b => answers.Add(b));
        Buttons(p, false, false, false);
        Assert.True(p._autoMessageLabel.gameObject.activeSelf);
        Assert.False(p._messageLabel.gameObject.activeSelf);
        Assert.Equal("auto", p._autoMessageLabel.text);
        Assert.Equal("T1", p._titleLabel.text);
        // Steps 3.3 s and then 0.4 s, a total of 3.7 s, which brackets the 3.5 s close. The
        // comparisons with null rely on Unity's overloaded equality, which reports a destroyed
        // object as null.
        Step(3.3f);
        Assert.True(p != null);
        Step(0.4f);
        Assert.True(p == null);
        Assert.False(panels.IsPopupPanel());

        // OK: stays until its button answers yes.
        p = NewPopup();
        p.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.OK, "T2", "ok?", b => answers.Add(b));
        Buttons(p, true, false, false);
        Assert.True(p._messageLabel.gameObject.activeSelf);
        Assert.False(p._autoMessageLabel.gameObject.activeSelf);
        Step(5f);
        Assert.True(p != null);
        Cmd("tap ok");
        Assert.True(p == null);
        // The list holds only the OK tap's true, so closing on its own never called the auto-close
        // panel's callback.
        Assert.Equal(new List<bool> { true }, answers);

        // Yes / no.
        p = NewPopup();
        p.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.YES_NO, "T3", "yes or no", b => answers.Add(b));
        Buttons(p, false, true, true);
        Cmd("tap no");
        Assert.True(p == null);
        p = NewPopup();
        p.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.YES_NO, "T3", "yes or no", b => answers.Add(b));
        Cmd("tap yes");
        // The callback order is: OK tap gives true, the first YES_NO panel's no gives false, and
        // the second one's yes gives true.
        Assert.Equal(new List<bool> { true, false, true }, answers);

        // Tap to close: no buttons, no timer, the panel itself takes the tap.
        p = NewPopup();
        p.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.NONE_CLICK, "T4", "tap me");
        Buttons(p, false, false, false);
        Assert.True(p._autoMessageLabel.gameObject.activeSelf);
        Step(5f);
        Assert.True(p != null);
        Cmd("tap PopupMessagePanel");
        Assert.True(p == null);
        Assert.False(panels.IsPopupPanel());

        // A panel used again keeps nothing of its last kind: after an auto-close one, OK and
        // system messages wait for their button; after a tap-to-close one, a system message
        // ignores taps.
        p = NewPopup();
        p.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.NONE, "T5", "auto");
        // Calling OK on the same panel right after NONE must cancel the pending 3.5 s close, so
        // the panel is still there after 5 s.
        p.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.OK, "T6", "ok?", b => answers.Add(b));
        Step(5f);
        Assert.True(p != null);
        p.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.NONE, "T7", "auto");
        // A system message shown over an auto-close one must also drop the timer.
        p.PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_BUYFAIL);
        Step(5f);
        Assert.True(p != null);
        p.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.NONE_CLICK, "T8", "tap me");
        p.PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_BUYFAIL);
        Cmd("tap PopupMessagePanel");
        // The tap-to-close behaviour from T8 must not carry over: a tap on the panel object leaves
        // the system message open.
        Assert.True(p != null);
    }

    [Fact]
    public void SystemMessagesAndTheBuyQuestions()
    {
        ToQuietLobby();
        PopupMessagePanel p = NewPopup();
        // Maps each system kind to the panel field whose text it should show.
        Dictionary<PopupMessagePanel.SYSTEM_POPUP, string> texts = new Dictionary<PopupMessagePanel.SYSTEM_POPUP, string> {
            { PopupMessagePanel.SYSTEM_POPUP.SYSTEM_BUYFAIL, p.buyFailMessage },
            { PopupMessagePanel.SYSTEM_POPUP.SYSTEM_BUYSUCCESS, p.buySuccessMessage },
            { PopupMessagePanel.SYSTEM_POPUP.SYSTEM_BUYCANCLE, p.buyCancleMessage },
            { PopupMessagePanel.SYSTEM_POPUP.SYSTEM_TIMEOUT, p.timeoutMessage },
            { PopupMessagePanel.SYSTEM_POPUP.SYSTEM_UPLOAD_SUCCESS, p.uploadSuccessMessage },
            { PopupMessagePanel.SYSTEM_POPUP.SYSTEM_UPLOAD_FAIL, p.uploadFailMessage } };
        // Requires the six texts to be distinct, so a kind mapped to the wrong field cannot pass
        // by sharing a string.
        Assert.Equal(texts.Count, new HashSet<string>(texts.Values).Count);
        // Starts from a YES_NO layout, so each system message must switch the buttons back to OK
        // only.
        p.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.YES_NO, "before", "before");
        foreach (KeyValuePair<PopupMessagePanel.SYSTEM_POPUP, string> kv in texts)
        {
            // All six system messages are shown one after another on the same panel, each with a
            // null second argument.
            p.PopupMessage(kv.Key, null);
            Assert.Equal(kv.Value, p._messageLabel.text);
            Assert.Equal(p.systemTitle, p._titleLabel.text);
            Assert.True(p._messageLabel.gameObject.activeSelf);
            Assert.False(p._autoMessageLabel.gameObject.activeSelf);
            Buttons(p, true, false, false);
        }
        // A single OK tap closes the panel after all six messages.
        Cmd("tap ok");
        Assert.True(p == null);

        // Too few coins: yes opens the coin shop; no tickets: yes opens the ticket shop; no opens nothing.
        p = NewPopup();
        p.PopupMessageForConnectBuyCoin();
        Assert.Equal(p.coinBuyText.desc, p._messageLabel.text);
        Buttons(p, false, true, true);
        Cmd("tap yes");
        Assert.NotNull(Active("CoinPanel"));
        // Closes the coin shop before the ticket question opens its own popup.
        Cmd("tap coinClose");
        p = NewPopup();
        p.PopupMessageForConnectBuyTicket();
        Assert.Equal(p.ticketBuyText.desc, p._messageLabel.text);
        Cmd("tap no");
        Assert.Null(Active("YamiTicketPanel"));
        p = NewPopup();
        p.PopupMessageForConnectBuyTicket();
        Cmd("tap yes");
        Assert.NotNull(Active("YamiTicketPanel"));
    }
}

public class PurchaseListenerTests : GameTest
{
    /// <summary>
    /// All&lt;PopupMessagePanel&gt;() returns every popup in the scene. Assert.Single fails unless
    /// there is exactly one, so a leftover or duplicate popup fails the test.
    /// </summary>
    static PopupMessagePanel OnlyPopup()
    {
        List<PopupMessagePanel> popups = All<PopupMessagePanel>();
        Assert.Single(popups);
        return popups[0];
    }

    [Fact]
    public void AnUnpaidAnswerTellsOfTheFailureAndAPaidOneGivesWhatWasBought()
    {
        ToQuietLobby();
        PurchaseListener listener = Find<PurchaseListener>();
        // Opens the coin shop and steps two frames before reading the balance and tapping.
        GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.COIN);
        Step(Frame, Frame);
        int coins = DataManager.Instance.GetUserCoin();

        Cmd("tap coinPack1");                               // the wait panel, then the store says no
        Step(0.5f, Frame);
        Assert.Null(Active("WaitPanel"));
        PopupMessagePanel fail = OnlyPopup();
        Assert.Equal(fail.buyFailMessage, fail._messageLabel.text);
        // The failed purchase leaves the coin balance unchanged.
        Assert.Equal(coins, DataManager.Instance.GetUserCoin());
        Cmd("tap ok");

        // Makes the next store answer a paid one.
        GoogleIAB.SetTestPurchaseResult(true);
        // Reads the product id from the button before tapping, so the expected amount can be
        // looked up afterwards.
        string product = ProductOf("coinPack1");
        Cmd("tap coinPack1");
        Assert.NotNull(Active("WaitPanel"));
        Step(0.5f, Frame);
        Assert.Null(Active("WaitPanel"));
        // coinProductIds and coinAmounts are read as parallel arrays. The product's index in the
        // first array gives its coin amount in the second.
        int bought = listener.coinAmounts[System.Array.IndexOf(listener.coinProductIds, product)];
        Assert.True(bought > 0);
        Assert.Equal(coins + bought, DataManager.Instance.GetUserCoin());
        PopupMessagePanel success = OnlyPopup();
        Assert.Equal(success.buySuccessMessage, success._messageLabel.text);
        // Missions are checked with the new balance.
        Assert.Equal(MissionManager.Instance.CheckMissionComplete(25), MissionManager.Instance.GetMissionClearList().Contains(25));
        Cmd("tap ok");
        Cmd("tap coinClose");

        // Tickets: 3, 10 or 18 by product, with the ticket animation.
        int tickets = DataManager.Instance.GetTicketCount();
        GameObject shop = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.YAMI_SHOP);
        Step(0.2f, Frame);
        UICenterOnChild center = shop.GetComponentInChildren<UICenterOnChild>();
        // Recenters the shop's scroll list so that centeredObject is set. The ticket tier is then
        // taken from that item's index.
        center.Recenter();
        TicketItem.TICKET_INDEX tier = (TicketItem.TICKET_INDEX)center.centeredObject.GetComponent<TicketItem>().GetItemIndex();
        Cmd("tap buyTicket");
        Step(0.5f, Frame);
        // Indexed by the tier cast to int. For example, tier 1 expects 10 more tickets.
        int[] perTier = { 3, 10, 18 };
        Assert.Equal(tickets + perTier[(int)tier], DataManager.Instance.GetTicketCount());
        YamiTicketAnimationPanel anim = Find<YamiTicketAnimationPanel>();
        Assert.NotNull(anim);
        // The animation's count label must be its textFormat filled with the same ticket count.
        Assert.Equal(string.Format(anim.textFormat, perTier[(int)tier]), anim.countLabel.text);
        Assert.Equal(anim.buyText, anim.titleLabel.text);
        Assert.Null(Active("WaitPanel"));
    }

    /// <summary>
    /// Returns the productId set on the active button's BuyInAppPurchaseButton component.
    /// </summary>
    static string ProductOf(string button)
    {
        return Active(button).GetComponent<BuyInAppPurchaseButton>().productId;
    }
}
