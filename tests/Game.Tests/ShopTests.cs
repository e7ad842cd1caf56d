/*
 * Drives the shop through scripted taps on the game host and checks both the screen dump and the
 * fake server's user record. `Shop` logs in a new user and walks home and then into the shop,
 * returning the server-side `UserState` so tests can compare the client's counts with the
 * server's. `Buy` opens a tab, taps buy on a grid id and confirms, but leaves the result popup
 * open. The tests cover a coin purchase, a refused one, billed coin packs through
 * `StoreBilling.TestReceipt`, the coin history, and a receipt resent at the next login after the
 * network was cut.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTests
{
    // A new user (30 free coins after the day's bonus) in the shop, reached from the StoryMap.
    private static GameHost Shop(out UserState user)
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        // The server-side record is looked up by the client's user id.
        user = host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID);
        host.Run("tap csGameManager.MoveSceneHome");
        host.Run("wait 2");
        host.Run("tap csStoryMap.OnMoveShop");
        host.Run("wait 2");
        return host;
    }

    /// <summary>
    /// The result popup stays open, so a caller must close it with `csPopup.OnOk` before the next
    /// `Buy`.
    /// </summary>
    private static void Buy(GameHost host, string tab, string id)
    {
        host.Run("tap csShopPage.Init " + tab);
        host.Run("tap csShopPage.OnBuy " + id);
        host.Run("tap csPopup.OnYes");
        host.Run("wait 1");
    }

    [Fact]
    public void TheShopListsEachTabAndBuysAnItemForCoinsOrShowsTheServersMessage()
    {
        GameHost host = Shop(out UserState user);
        Assert.Contains("ShopPage/grid/2: コイン50枚 ¥600", host.Run("show"));
        Buy(host, "Item", "1");
        string screen = host.Run("show");
        Assert.Contains("grid/1: ルーペ コイン 10", screen);
        Assert.Contains("lbMessage: 購入が完了しました。", screen);
        Assert.Contains("GemLabelCount/countupEffect: 20", screen);
        // The item costs 10, so 30 free coins become 20, and the server's count of item 20001 is
        // 1.
        Assert.Equal((1, 20), (user.Items["20001"], user.FreeCoin));

        host.Run("tap csPopup.OnOk");
        Buy(host, "ItemPackage", "101");
        screen = host.Run("show");
        Assert.Contains("grid/101: はじめてパック コイン 25", screen);
        Assert.Contains("lbMessage: コインが足りません。", screen);
        // The pack costs 25, more than the 20 left, so the server refuses and neither count
        // changes.
        Assert.Equal((1, 20), (user.Items["20001"], user.FreeCoin));
        host.Run("tap csShopPage.OnMovePrev");
        host.Run("wait 2");
        Assert.StartsWith("scene: StoryMap", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void ACancelledCoinPackAddsNothingAndAPaidOneIsCreditedByChargeCoin()
    {
        GameHost host = Shop(out UserState user);
        StatusInfo status = csGameManager.getInstance.GameInfo.StatusInfo;
        // With no test receipt set, the billing is the cancelled case: the client keeps 30 and the
        // server's paid coins stay 0.
        host.Run("tap csShopPage.OnBuy 2");
        host.Run("wait 1");
        Assert.Equal((30, 0), (status.Coin, user.Coin));

        StoreBilling.TestReceipt = "receipt-1";
        host.Run("tap csShopPage.OnBuy 2");
        host.Run("wait 0.5");
        Assert.Contains("labelMessage: 購入が完了しました。", host.Run("show"));
        // The pack adds 50 paid coins: 30 free plus 50 gives 80 on the client, and the server's
        // `Coin` is 50.
        Assert.Equal((80, 50, false), (status.Coin, user.Coin, PaymentChacker.ProductInfoCheck()));
        host.Stop();
    }

    [Fact]
    public void TheGemHistoryShowsASpendAfterTheGains()
    {
        GameHost host = Shop(out UserState user);
        Buy(host, "Item", "2");
        host.Run("tap csGemHistoryPopup.showPopup");
        host.Run("wait 1");
        string day = DateTime.Now.ToString("yyyy/MM/dd");
        // The history lists the 5-coin spend first, above the two gains, each line starting with
        // today's date.
        Assert.Contains($"labelHistory: {day}　-5コイン\\n{day}　10コイン\\n{day}　20コイン\\n", host.Run("show"));
        host.Stop();
    }

    [Fact]
    public void APurchasePaidWhileTheNetworkWasLostIsSentAgainAtTheNextLogin()
    {
        GameHost host = Shop(out UserState user);
        string data = Application.DataFolder;
        WWW.HostMap.Clear();
        StoreBilling.TestReceipt = "receipt-2";
        host.Run("tap csShopPage.OnBuy 1");
        host.Run("wait 2");
        host.Stop();

        // A new host on the same data folder logs in again and finds the pending receipt.
        host = LoginTests.Start(data);
        // The dump writes line breaks inside labels as a literal \n, so the localized message is
        // escaped the same way.
        Assert.Contains("lbMessage: " + csGameManager.GetLocalString("ER000014").Replace("\n", "\\n"), host.Run("show"));
        host.Run("tap csPopup.OnOk");
        host.Run("wait 0.5");
        string screen = host.Run("show");
        Assert.Contains("labelMessage: 購入が完了しました。", screen);
        Assert.Contains("buttonTapToStart", screen);
        Assert.Equal((10, false), (host.Server.GetUser(user.UserId).Coin, PaymentChacker.ProductInfoCheck()));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }
}
