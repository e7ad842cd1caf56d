/*
 * These tests follow the top page's tap-to-start on fresh data folders from LoginTests. A first
 * play goes through the login bonus, two notices and the terms popup, with its refusal, its web
 * view and its acceptance, and ends on the money story's ready page. A second start on the same
 * folder shows that the bonus is not given again and that play goes to the story map.
 */
using UnityEngine;
using Xunit;

public class TapToStartTests
{
    [Fact]
    public void AFirstPlayShowsTheLoginBonusTheNoticesAndTheTermsThenTheMoneyStorysReadyPage()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csTopProjectTopPage.OnTapToStart");
        host.Run("wait 2");
        string screen = host.Run("show");
        Assert.Contains("labelContent: 無料コイン10枚！20枚→30枚 あと2日", screen);
        // The bonus shown in the popup has already been added, leaving 30 coins.
        Assert.Equal(30, csGameManager.getInstance.GameInfo.StatusInfo.Coin);

        host.Run("tap csLoginBonusPopup.OnBack");
        host.Run("wait 1");
        Assert.Contains("lbTitle: メンテナンスのお知らせ", host.Run("show"));
        host.Run("tap csPopup.OnOk");
        host.Run("wait 1");
        Assert.Contains("lbTitle: 新しいお話", host.Run("show"));
        host.Run("tap csPopup.OnOk");
        host.Run("wait 1");

        // OK before the agreement toggle is checked only brings up a prompt to agree to the terms.
        host.Run("tap csCheckTermPopup.OnOK");
        host.Run("wait 1");
        Assert.Contains("lbMessage: 利用規約に同意してください。", host.Run("show"));
        host.Run("tap csPopup.OnOk");
        host.Run("tap csCheckTermPopup.OnShowTerm");
        host.Run("wait 1");
        Assert.Contains("webview https://www.example/terms", host.Run("show"));
        // While the web view is open, UI touch input is switched off.
        Assert.False(Object.FindObjectOfType<UICamera>().useTouch);
        host.Run("tap csGameManager.WebviewEvent close");
        host.Run("wait 1");
        Assert.DoesNotContain("webview", host.Run("show"));

        host.Run("click toggleCheck");
        // The click changes the toggle; its handler is then called directly so the popup records
        // the check.
        host.Run("tap csCheckTermPopup.OnToggleCheck");
        host.Run("tap csCheckTermPopup.OnOK");
        host.Run("wait 1");
        screen = host.Run("show");
        Assert.StartsWith("scene: LoadStory", screen);
        Assert.Contains("page csReadyStoryMoneyPage", screen);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // A page loaded before the web view was installed is not lost.
    [Fact]
    public void TheFirstPageOfTheWebViewIsShown()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        // The URL is loaded before Show, and the dump must still list it.
        WebMediator.LoadUrl("https://www.example/terms");
        WebMediator.Show();
        Assert.Contains("webview https://www.example/terms", host.Run("show"));
        host.Stop();
    }

    [Fact]
    public void TheLoginBonusIsGivenOnceADayAndALaterPlayGoesToTheStoryMap()
    {
        string data = LoginTests.NewDataFolder();
        GameHost host = LoginTests.Start(data);
        // This first start already counts the day's login, so the second start gets no bonus popup
        // and the coins stay at 30.
        host.Stop();

        host = LoginTests.Start(data);
        host.Run("tap csTopProjectTopPage.OnTapToStart");
        host.Run("wait 2");
        string screen = host.Run("show");
        Assert.DoesNotContain("csLoginBonusPopup", screen);
        Assert.Contains("lbTitle: メンテナンスのお知らせ", screen);
        Assert.Equal(30, csGameManager.getInstance.GameInfo.StatusInfo.Coin);

        // Going back from the notice is enough to reach the story map.
        host.Run("tap csPopup.OnBack");
        host.Run("wait 3");
        Assert.StartsWith("scene: StoryMap", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }
}
