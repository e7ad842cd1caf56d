/*
 * Covers the option page and its popups: the notice list's labels in order, the story option menu
 * and the character popups. It also checks that settings are saved and read back after a restart,
 * that the inquiry form checks its fields and the server keeps the result, and how the share
 * popup's two kinds behave. Each test runs a logged-in host and reads the screen dump or scene
 * objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionTests
{
    [Fact]
    public void TheOptionPageOpensTheNoticeListTheSettingsAndTheCharacterPopups()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csOptionMainPage.createFromPrefab");
        host.Run("tap csOptionMainPage.OnMoreNotice");
        host.Run("wait 1");
        // The label texts in child order, so both the order and the count of notices must match.
        Assert.Equal(new[] { "item01", "notice02", "noteice030303033", "ahahkahkajkaaa", "bbbbbbbbbbbbbbbbbbbbb", "dddddddddddddddddddddddddddddddd" },
            Object.FindObjectOfType<csNoticeList>().GetComponentsInChildren<UILabel>().Select(l => l.text));
        host.Run("tap csNoticeList.OnClose");
        host.Run("tap csOptionMainPage.OnStoryOption");
        host.Run("wait 1");
        Assert.Contains("popup csStoryOptionMenu MainRoot/OptionMainPage(Clone)/StoryOptionMenu(Clone)", host.Run("show"));
        host.Run("tap csStoryOptionMenu.OnClose");
        host.Run("tap csOptionMainPage.OnClose");
        // Opened after the option page closes, so the dump below must show no option page.
        host.Run("tap csCharacterProfilePopup.showPopup Detail");
        host.Run("tap csCharcterInfoPopup.showPopup chara01");
        host.Run("wait 1");
        string screen = host.Run("show");
        Assert.DoesNotContain("OptionMainPage", screen);
        Assert.Contains("popup csCharacterProfilePopup MainRoot/CharacterProfileDetailPopup(Clone)", screen);
        // The info popup's texture is named after the character id passed to showPopup.
        Assert.Equal("chara01", Object.FindObjectOfType<csCharcterInfoPopup>().GetComponentInChildren<UITexture>().mainTexture.name);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void TheSettingsAreSavedAndReadBackOnTheNextStart()
    {
        string data = LoginTests.NewDataFolder();
        GameHost host = LoginTests.Start(data);
        host.Run("tap csOptionMainPage.createFromPrefab");
        host.Run("tap csOptionMainPage.OnSetting");
        host.Run("click toggleAuto");
        host.Run("tap csStoryOptionMenu.OnChanged");
        // Stopped right after OnChanged, so the values checked below can only come from what was
        // stored before the stop.
        host.Stop();
        host = LoginTests.Start(data);
        csGameInfo info = csGameManager.getInstance.GameInfo;
        // Boxed into object arrays so floats and bools compare in one assert: both volumes 0.5,
        // vibration on, auto play off.
        Assert.Equal(new object[] { 0.5f, 0.5f, true, false }, new object[] { info.Bgm, info.Se, info.Vibe, info.AutoPlay });
        host.Stop();
    }

    [Fact]
    public void TheInquiryChecksTheEmailAndTheContentThenTheServerKeepsIt()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        Assert.IsType<csWebInquiry>(csWebInquiry.createInstanceFromPrefab());
        host.Run("tap csWebInquiry.OnCategoryEtc");
        // taro@example is refused with CM000079, and the full address with empty content is
        // refused with CM000082; only the third send reaches the server.
        host.Run("input inputEmail taro@example");
        host.Run("input inputContent 遅いです");
        host.Run("tap csWebInquiry.OnSend");
        Assert.Contains("lbMessage: " + csGameManager.GetString("CM000079"), host.Run("show"));
        host.Run("tap csPopup.OnOk");
        host.Run("input inputEmail taro@example.com");
        host.Run("input inputContent");
        host.Run("tap csWebInquiry.OnSend");
        Assert.Contains("lbMessage: " + csGameManager.GetString("CM000082"), host.Run("show"));
        host.Run("tap csPopup.OnOk");
        host.Run("input inputContent 遅いです");
        host.Run("tap csWebInquiry.OnSend");
        host.Run("wait 2");
        host.Run("tap csPopup.OnOk");
        host.Run("wait 1");
        Assert.DoesNotContain("WebInquiry", host.Run("show"));
        // Single throws unless exactly one inquiry was kept, so a refused send that still reached
        // the server fails here.
        var kept = host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID).Inquiries.Single();
        Assert.Equal(new[] { "taro@example.com", "etc", "遅いです" }, new[] { kept["email"], kept["category"], kept["content"] });
        host.Stop();
    }

    [Fact]
    public void TheSharePopupSharesTheGameOrOpensTheStoreReview()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        Application.LastOpenedURL = null;
        host.Run("tap csSharePopup.showPopup \"\" KAKAOLINK true");
        Assert.Contains("labelMessage: " + csGameManager.GetString("CM000100"), host.Run("show"));
        host.Run("tap csSharePopup.OnOk");
        // The KAKAOLINK kind shows a message, and its OK opens no URL.
        Assert.Null(Application.LastOpenedURL);
        host.Run("tap csSharePopup.showPopup \"\" REVIEW false");
        // The REVIEW kind opens the store page at once, without an OK, and the popup is gone a
        // second later.
        Assert.Equal("https://store.example/ios/detect", Application.LastOpenedURL);
        host.Run("wait 1");
        Assert.DoesNotContain("SharePopup", host.Run("show"));
        host.Stop();
    }
}
