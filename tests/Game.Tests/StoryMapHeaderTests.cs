/*
 * Checks the StoryMap header for a returning user whose server record is edited between two hosts.
 * `Arrive` runs a first login to create the user and stops it. It then sets HP, HP time and a
 * cleared stage on the server record and boots a second host on the same folder through tap to
 * start. The tests check the HP countdown, coin and point counts, the HP circles and the field's
 * lines and points. They also follow `repairHp` through its coin path and its shop path.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryMapHeaderTests
{
    // A later play whose server HP is 2, its next point 100 s along, its first stage cleared, at the StoryMap after tap to start.
    private static GameHost Arrive(out UserState user)
    {
        string data = LoginTests.NewDataFolder();
        GameHost host = LoginTests.Start(data);
        string id = csGameManager.getInstance.GameInfo.UserInfo.UserID;
        // The first host is stopped so the edits below are in place before the second host boots
        // and reads the user.
        host.Stop();
        host = new GameHost(data, false);
        user = host.Server.GetUser(id);
        user.Hp = 2;
        // The timer started 100 s ago, so 5400 s minus 100 s leaves 5300 s, which is 01:28:20, the
        // value the countdown label starts from.
        user.HpTime = DateTime.Now.AddSeconds(-100);
        user.ClearedStages.Add("01_01_01");
        host.Boot(null);
        host.Run("wait 8");
        host.Run("tap csTopProjectTopPage.OnTapToStart");
        host.Run("wait 2");
        // Closes the popup shown after tap to start, so the StoryMap is what remains on screen.
        host.Run("tap csPopup.OnBack");
        host.Run("wait 3");
        return host;
    }

    private static int Count(string name)
    {
        // `FindObjectsOfType` returns only active objects, so hidden copies of a prefab are not
        // counted.
        return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    }

    [Fact]
    public void TheStoryMapDrawsTheFieldAndTheHeaderCountsDownToTheNextHpPoint()
    {
        GameHost host = Arrive(out UserState user);
        string screen = host.Run("show");
        Assert.StartsWith("scene: StoryMap", screen);
        Assert.Contains("StoryHPLabelCount/labelCountLabel: 01:28:", screen);
        Assert.Contains("StoryHPLabelCount/labelStatus: 次の回復まで", screen);
        Assert.Contains("GemLabelCount/countupEffect: 30", screen);
        Assert.Contains("KitaPointLabelCount/countupEffect: 10", screen);
        // Two lit circles match the server HP of 2.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<UISprite>().Count(s => s.spriteName == "img_header_tkcircle1"));
        Assert.Equal((5, 4, 2), (Count("LinePrefab(Clone)"), Count("PointPrefab(Clone)"), Count("PointMiniPrefab(Clone)")));

        // The time runs out: MyGetHp gives the point.
        user.HpTime = user.HpTime.AddSeconds(-5400);
        UnityEngine.Object.FindObjectOfType<csStoryHPLabelCount>().setTargetTime("2000-01-01 00:00:00");
        host.Run("wait 1");
        Assert.Equal(3, csGameManager.getInstance.GameInfo.StatusInfo.HP);
        Assert.Contains("labelCountLabel: 01:28:", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void RepairHpBuysTheMissingHpWithCoinsOrMovesToTheShopWhenCoinsAreShort()
    {
        GameHost host = Arrive(out UserState user);
        bool repaired = false, shop = false;
        GameHandlerMoney.repairHp(true, () => repaired = true, () => shop = true);
        // Three missing HP, 5 minus 2, cost 3 coins, so the popup offers 30 → 27 and HP 2 → 5.
        Assert.Contains("lbMessage: コインを使ってHPを回復しますか？\\nコイン 30 → 27\\nHP 2 → 5", host.Run("show"));
        host.Run("tap csPopup.OnYes");
        host.Run("wait 1");
        StatusInfo status = csGameManager.getInstance.GameInfo.StatusInfo;
        Assert.Equal((true, 5, 27, 27), (repaired, status.HP, status.Coin, user.FreeCoin));

        status.HP = 0;
        status.Coin = 4;
        // With HP 0, five points are missing but only 4 coins are left, so the popup offers the
        // shop instead.
        GameHandlerMoney.repairHp(true, () => repaired = false, () => shop = true);
        host.Run("wait 1");
        Assert.Contains("btnYes: ショップへ", host.Run("show"));
        host.Run("tap csPopup.OnYes");
        // `repaired` is still true because the second repair callback never runs, while the shop
        // callback does.
        Assert.True(repaired && shop);
        host.Stop();
    }
}
