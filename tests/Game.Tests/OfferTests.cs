/*
 * Checks the coin offer popups. A shortage of coins for HP opens the recommend popup, and the
 * money-only button opens its item list. Buying from either adds coins as free coins, and each
 * open and purchase is written to the server user's tracking tags. The age test picks a birth
 * month and checks that the age and limit survive a restart.
 */
using System;
using UnityEngine;
using Xunit;

public class OfferTests
{
    /// <summary>
    /// Logs in on a fresh folder, waits for start-up to settle and returns the server's record of
    /// the logged-in user, whose tags and coins the tests read.
    /// </summary>
    private static GameHost Start(out UserState user)
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("wait 2");
        user = host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID);
        return host;
    }

    [Fact]
    public void TooFewCoinsForTheHpOpenTheRecommendPopupWithItsTagAndItsBuyStaysUnpaid()
    {
        GameHost host = Start(out UserState user);
        csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Top, 0, 99, false, "01_01_01_01_01", null, null, null);
        string screen = LoginTests.Run(host, "wait 2");
        Assert.Contains("RecommandCoinPopup(Clone)/labelTitlePlaying: HPが足りません", screen);
        Assert.Contains("RecommandCoinPopup(Clone)/typeEffect: 続きが気になるな…", screen);
        // The open tag is PP_OPEN_, then the tag passed to the popup, then _1.
        Assert.Equal(new[] { "PP_OPEN_01_01_01_01_01_1" }, user.TrackingTags);

        screen = LoginTests.Run(host, "tap csRecommandCoinDetectPopup.OnBuyCoin", "wait 1");
        Assert.Contains("popup csRecommandCoinDetectPopup", screen);
        Assert.Equal("PP_PURC_01_01_01_01_01_1", user.TrackingTags[1]);
        // After the buy the game shows 30 coins, while the server holds all of them as free coins:
        // Coin 0, FreeCoin 30.
        Assert.Equal((30, 0, 30), (csGameManager.getInstance.GameInfo.StatusInfo.Coin, user.Coin, user.FreeCoin));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void TheMoneyOfferButtonOpensItsPopupWhoseItemBuysUnpaid()
    {
        GameHost host = Start(out UserState user);
        string screen = LoginTests.Run(host, "tap csAssistFunc.LoadResObj Project/Detect/Prefabs/Common/RecommandCoinMoneyOnlyButton", "wait 1",
            "tap csRecommandCoinMoneyOnlyButton.OnBuyItem", "wait 1");
        Assert.Contains("RecommandCoinMoneyOnlyButton(Clone)/labelName: おすすめコインセット", screen);
        Assert.Contains("itemGroup01/labelCoinPrice: (¥120)", screen);
        LoginTests.Run(host, "tap csRecommandCoinMoneyBuyItem.OnTouchItem", "wait 1");
        Assert.Equal(new[] { "PP_OPEN_01_01_01_01_01_1", "PP_PURC_00_00_00_00_1_1" }, user.TrackingTags);
        Assert.Equal(30, csGameManager.getInstance.GameInfo.StatusInfo.Coin);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void AgeVerificationAsksForAMonthThenTheServerGivesTheAgeAndTheLimit()
    {
        GameHost host = Start(out _);
        UserInfo info = csGameManager.getInstance.GameInfo.UserInfo;
        csAgeVerificationPopup.createFromFrefab();
        Assert.Contains("lbMessage: 生年月を選択してください。", LoginTests.Run(host, "wait 1", "tap csAgeVerificationPopup.OnOK", "wait 1"));
        Assert.Contains("wrap02/PickerItemMonth(Clone)/label: 6月", LoginTests.Run(host, "tap csPopup.OnOk", "tap csAgeVerificationPopup.OnSelectYear", "wait 1"));
        Assert.Contains("selectedAge: 1985年01月", LoginTests.Run(host, "tap csSelectAgePopup.OnSelected", "wait 1"));
        Assert.Contains("lbMessage: 年齢を登録しました。", LoginTests.Run(host, "tap csAgeVerificationPopup.OnOK", "wait 1"));
        // Age is a string equal to the current year minus 1985, so it follows the year the test
        // runs in; the pay limit is 0.
        Assert.Equal(((DateTime.Today.Year - 1985).ToString(), 0), (info.Age, info.PayPossibleLimit));

        Assert.Empty(Player.Exceptions);
        host.Stop();
        // Starts again on the folder the first host used, so the age must be read back rather than
        // set anew.
        host = LoginTests.Start(Application.DataFolder);
        Assert.Equal((DateTime.Today.Year - 1985).ToString(), csGameManager.getInstance.GameInfo.UserInfo.Age);
        host.Stop();
    }
}
