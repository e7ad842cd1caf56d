using System;
using UnityEngine;
using Xunit;

public class HpChargeTests
{
    // At the StoryMap with HP and (paid, free) coins set on the server and in the client's state.
    private static GameHost AtTheMap(int hp, int coin, int free, out StatusInfo status, out UserState user)
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csGameManager.MoveSceneHome");
        host.Run("wait 3");
        // The server's record of the logged-in user is looked up by the client's user ID, so the
        // two sides can be set to the same values.
        user = host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID);
        (user.Hp, user.HpTime, user.Coin, user.FreeCoin) = (hp, DateTime.Now, coin, free);
        status = csGameManager.getInstance.GameInfo.StatusInfo;
        (status.HP, status.Coin) = (hp, coin + free);
        return host;
    }

    /// <summary>
    /// Opens the popup for the Top scene with the given needed HP. The caller's action goes in the
    /// slot the tests count as cancels, and the other callbacks are null. The result is the popup,
    /// or null when none opens.
    /// </summary>
    private static csHpChargePopupBase Charge(int needHp, string scene, Action cancel)
    {
        return csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Top, 0, needHp, false, scene, () => cancel(), null, null);
    }

    [Fact]
    public void TheChargeBuysThePickedHpWithCoinsFreeOnesFirst()
    {
        GameHost host = AtTheMap(0, 1, 2, out StatusInfo status, out UserState user);
        bool done = false;
        // With 0 HP and 3 coins, the default offer spends all 3 coins: the message reads coins 3 →
        // 0 and HP 0 → 3.
        csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Top, 3, 1, false, "01_01_01_01_01", null, () => done = true, null);
        host.Run("wait 1");
        Assert.Contains("labelMessage02: コインを使ってHPを回復しますか？\\nコイン 3 → 0\\nHP 0 → 3", host.Run("show"));
        host.Run("tap csCoinToHpDefaultPopup.OnShowPicker");
        host.Run("wait 1");
        // The list is moved so that the entry it settles on picks 1 coin, which the message at the
        // next assert shows as coins 3 → 2 and HP 0 → 1.
        UnityEngine.Object.FindObjectOfType<UIWrapContent>().transform.localPosition = new Vector3(0, 100, 0);
        host.Run("tap csSelectCoinPopup.OnSelected");
        Assert.Contains("labelMessage02: コインを使ってHPを回復しますか？\\nコイン 3 → 2\\nHP 0 → 1", host.Run("show"));
        host.Run("tap csCoinToHpDefaultPopup.OnChange");
        host.Run("wait 1");
        // One coin is spent, taken from the free coins first: free goes 2 → 1, paid stays 1, the
        // client's total goes 3 → 2 and HP goes 0 → 1.
        Assert.Equal((true, 1, 2, 1, 1), (done, status.HP, status.Coin, user.Coin, user.FreeCoin));
        Assert.DoesNotContain("CoinToHpDefaultPopup", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void CoinsCoveringTheMissingHpOpenTheCoinPopupFewerTheCoinOfferAndEachClosesAsACancel()
    {
        // With 1 HP and 3 coins, a need of 4 opens the coin popup, while a need of 5 returns null
        // and shows the coin offer instead.
        GameHost host = AtTheMap(1, 3, 0, out StatusInfo status, out UserState user);
        int cancels = 0;
        Assert.IsType<csCoinToHpDefaultPopup>(Charge(4, "01_01_01_01_01", () => cancels++));
        host.Run("tap csCoinToHpDefaultPopup.OnClose");
        Assert.Null(Charge(5, "01_01_01_01_01", () => cancels++));
        host.Run("wait 1");
        Assert.Contains("typeEffect: 続きが気になるな…", host.Run("show"));
        host.Run("tap csRecommandCoinDetectPopup.OnClose");
        // Closing either popup calls the cancel action, so it is called twice.
        Assert.Equal(2, cancels);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void NoOfferCancelsAndTheAutoPopupChargesTheHpItNeeds()
    {
        GameHost host = AtTheMap(0, 0, 2, out StatusInfo status, out UserState user);
        // With this dictionary emptied, the call below shows nothing and cancels at once.
        csGameManager.getInstance.StrMgr.SceSubAttribute.Dic.Clear();
        bool cancelled = false;
        Charge(5, "01_01_01_01_01", () => cancelled = true);
        Assert.True(cancelled);

        host.Run("tap csAssistFunc.LoadResObj Project/Detect/Prefabs/Ticket/OneCoinToHpOnStoryAutoPopup");
        // Sets the popup up for 2 missing HP.
        host.Run("tap csOneCoinToHpOnStoryAutoPopup.setData 2");
        host.Run("wait 1");
        Assert.Contains("labelMessage: HPが2足りません。", host.Run("show"));
        host.Run("tap csOneCoinToHpOnStoryAutoPopup.OnCharge");
        host.Run("wait 1");
        // The 2 free coins become 2 HP, leaving no coins.
        Assert.Equal((2, 0), (status.HP, status.Coin));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }
}
