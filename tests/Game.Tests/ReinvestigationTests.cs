using System;
using UnityEngine;
using Xunit;

public class ReinvestigationTests
{
    // The reinvestigation page of the detective stage (the top page's debug button) for a user in its last scene with
    // these coins, loupes and reinvestigations left, on the server and as the login gave them to the game; its last card centred.
    private static GameHost Page(int coins, int loupes, int limit, out UserState user)
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        user = host.Server.GetUser(C.GM().GameInfo.UserInfo.UserID);
        (user.SceMasterId, user.Coin, user.FreeCoin, user.Items["20001"], user.ReinvestigationLimits["01_01_02"]) = ("01_01_02_03_01", 0, coins, loupes, limit);
        (C.GM().GameInfo.StatusInfo.Coin, C.GM().GameInfo.getItemInfo<ItemInfoDetect>().Rupe) = (coins, loupes);
        // OnBtnNext centres the page's last card, which is the one the tests tap.
        Run(host, "tap csTopDetectTopPage.OnMoveResultReinvestigation", "tap csStoryResultDetectReinvestigation.OnBtnNext");
        return host;
    }

    private static string Run(GameHost host, params string[] steps)
    {
        // Each step is followed by 3 seconds of waiting. The screen returned is the one after the
        // last step.
        foreach (string step in steps) { host.Run(step); host.Run("wait 3"); }
        return host.Run("show");
    }

    // A tap on the card not centred does nothing; the next card centred, a tap spends the stage's reinvestigation and
    // plays that suspect's record.
    [Fact]
    public void WithAReinvestigationLeftTheCentredCardPlaysItsRecord()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        Run(host, "tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY 01_01_02_03_01 1", "tap csGameManager.MoveScene TOPPAGE", "tap csTopDetectTopPage.OnMoveResultReinvestigation");
        // The first tap hits a card that isn't centred: the page stays and the one reinvestigation
        // is still left.
        Assert.Contains("labelRupe: 再捜査できる回数 残り1回", Run(host, "tap csStoryResultDetectReinvestigationItem.OnTouchItem"));
        // Next centres the other card, so the second tap plays its record.
        string screen = Run(host, "tap csStoryResultDetectReinvestigation.OnBtnNext", "tap csStoryResultDetectReinvestigationItem.OnTouchItem");
        Assert.StartsWith("scene: Story", screen);
        Assert.Contains("labelSceneSubTitle: 住人たちの証言", screen);
        UserState user = host.Server.GetUser(C.GM().GameInfo.UserInfo.UserID);
        // The limit drops from 1 to 0, and scene 02 is listed as read.
        Assert.Equal((0, "01_01_02_02_01"), (user.ReinvestigationLimits["01_01_02"], user.ReinvestigationsRead[0]));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // None left: a loupe owned is used (after a No), else one is bought with coins and used, else the shop is offered and
    // comes back to the page; "get a loupe" uses one or buys one.
    [Fact]
    public void WithNoneLeftALoupeIsUsedOrBoughtOrTheShopOffered()
    {
        GameHost host = Page(30, 1, 0, out UserState user);
        // The screen dump escapes newlines, so the expected text is escaped the same way.
        Assert.Contains(csGameManager.GetString("RT000023").Replace("\n", "\\n"), Run(host, "tap csStoryResultDetectReinvestigationItem.OnTouchItem"));
        // A No leaves the page. Tapping again and answering Yes uses the owned loupe.
        Assert.Contains("labelSceneSubTitle: 住人たちの証言", Run(host, "tap csPopup.OnNo", "tap csStoryResultDetectReinvestigationItem.OnTouchItem", "tap csPopup.OnYes"));
        // The owned loupe is spent and the 30 coins are untouched.
        Assert.Equal((0, 0, 30), (user.Items["20001"], user.ReinvestigationLimits["01_01_02"], user.FreeCoin));
        host.Stop();

        host = Page(30, 0, 0, out user);
        Assert.Contains(csGameManager.GetString("RT000024").Replace("\n", "\\n"), Run(host, "tap csStoryResultDetectReinvestigationItem.OnTouchItem"));
        Assert.Contains("labelSceneSubTitle: 住人たちの証言", Run(host, "tap csPopup.OnYes"));
        // With no loupe, one is bought and used: 30 − 10 = 20 coins, the price the shop lists for
        // a loupe.
        Assert.Equal((0, 0, 20), (user.Items["20001"], user.ReinvestigationLimits["01_01_02"], user.FreeCoin));
        host.Stop();

        host = Page(30, 0, 0, out user);
        Assert.Contains("lbMessage: " + csGameManager.GetString("SH000019"), Run(host, "tap csStoryResultDetectReinvestigation.OnBtnAdd", "tap csPopup.OnYes"));
        Assert.Equal(5, C.GM().GameInfo.StatusInfo.HP);
        // After the message is closed, a second add with Yes leaves one reinvestigation.
        Assert.Contains("labelRupe: 再捜査できる回数 残り1回", Run(host, "tap csPopup.OnOk", "tap csStoryResultDetectReinvestigation.OnBtnAdd", "tap csPopup.OnYes"));
        host.Stop();

        host = Page(0, 0, 0, out user);
        // With 0 coins, Yes opens the shop. Coming back from the shop returns to the page with
        // none left.
        Assert.StartsWith("scene: Shop", Run(host, "tap csStoryResultDetectReinvestigationItem.OnTouchItem", "tap csPopup.OnYes"));
        Assert.Contains("labelRupe: 再捜査できる回数 残り0回", Run(host, "tap csShopPage.OnMovePrev"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // Done goes on to the stage's next scene after the user's (its last one here).
    [Fact]
    public void DoneGoesOnToTheStagesNextScene()
    {
        GameHost host = Page(0, 0, 0, out UserState user);
        Assert.Contains("labelSceneSubTitle: 犯人はこの中にいる", Run(host, "tap csStoryResultDetectReinvestigation.OnDone"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // The last scene played to its end: points, level, the next stage unlocked, the stage's reward of a loupe (its offer tracked with _99_END), home.
    [Fact]
    public void TheStageClearedShowsItsPointsAndRewardThenGoesHome()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        string screen = Run(host, "tap csGameManager.SaveStorySettingData True False False", "tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY 01_01_02_03_01 1",
            "tap csStory.OnSwitchSkip", "click btnSelects0", "tap csSelectObj.OnSelect", "tap csStory.OnSwitchSkip", "wait 9", "tap csStory.OnUpdateToStory", "tap csStory.OnUpdateToStory");
        Assert.Contains("labelAddPoint: 獲得ポイント +10", screen);
        Assert.Contains("labelLevel: Lv.2", screen);
        Assert.Contains("labelGetItemName: ルーペ : 0 -> 1", screen);
        Assert.Equal((true, false), (GameObject.Find("unlockObj") != null, GameObject.Find("noUnlock") != null));
        UserState user = host.Server.GetUser(C.GM().GameInfo.UserInfo.UserID);
        // The loupe reward is on the server, and the stage-end offer is the newest tag.
        Assert.Equal((1, "PP_OPEN_01_01_02_99_END_2"), (user.Items["20001"], user.TrackingTags[^1]));
        // The offer popup opened at the clear is bought from and closed before home is reached.
        Assert.StartsWith("scene: StoryMap", Run(host, "tap csRecommandCoinDetectPopup.OnBuyCoin", "tap csRecommandCoinDetectPopup.OnClose", "tap csStoryResultDetectPerfect.OnMoveHome"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // A read record (status Y) plays with none left.
    [Fact]
    public void AReadRecordIsFree()
    {
        // The limit of 1 is spent on the first play, which marks the record read.
        GameHost host = Page(0, 0, 1, out UserState user);
        Run(host, "tap csStoryResultDetectReinvestigationItem.OnTouchItem", "tap csGameManager.MoveScene TOPPAGE", "tap csTopDetectTopPage.OnMoveResultReinvestigation");
        Assert.Contains("labelSceneSubTitle: 住人たちの証言", Run(host, "tap csStoryResultDetectReinvestigation.OnBtnNext", "tap csStoryResultDetectReinvestigationItem.OnTouchItem"));
        // The second play of the read record leaves the limit at 0 and adds no second read entry.
        Assert.Equal((0, 1), (user.ReinvestigationLimits["01_01_02"], user.ReinvestigationsRead.Count));
        host.Stop();
    }
}
