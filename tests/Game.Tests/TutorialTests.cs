/*
 * These tests exercise the tutorial system through the screen dump. Balloon pulls the tutorial's
 * message text out of the dump, and PlayThrough taps rows until the tutorial ends. Cleared
 * tutorial ids are kept in the local file tt.ztx and in the server's user state, and the tests
 * check both. NamePopupTutorial is the shared setup that plays tutorial 2 over the name popup.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    // The text in the tutorial's balloon (null: no tutorial).
    private static string Balloon(GameHost host)
    {
        // Dump lines read "label path[...]text", so the balloon text is everything after the first
        // ']'; FirstOrDefault yields null when no such line exists.
        return host.Run("show").Split('\n').Where(l => l.StartsWith("label MainRoot/Tutorial(Clone)/draw/messageFrame"))
            .Select(l => l.Substring(l.IndexOf(']') + 1)).FirstOrDefault();
    }

    // Taps the tutorial through: each row once typed, its button where it has one.
    private static void PlayThrough(GameHost host)
    {
        csTutorial tutorial = Object.FindObjectOfType<csTutorial>();
        // At most nine rows are tapped, so a tutorial that never closes still lets the test
        // finish.
        for (int i = 0; i < 9 && tutorial != null; i++)
        {
            host.Run("wait 4");
            // A row with a button moves on only through its button; other rows move on with a
            // click on the tutorial.
            host.Run(host.Run("show").Contains("Tutorial(Clone)/draw/btn/") ? "tap csStoryBtnImg.OnBtnClick" : "click Tutorial(Clone)");
            host.Run("wait 1");
        }
    }

    private static UserState User(GameHost host)
    {
        return host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID);
    }

    // Tutorial 2 (Popup RegistName in Login): a tap on its screen on the button row does nothing; the button clears it.
    private static GameHost NamePopupTutorial(string data)
    {
        GameHost host = LoginTests.Start(data);
        host.Run("tap csRegistNamePopup.showPopup RegistName false");
        host.Run("wait 4");
        Assert.Equal("ここでは、物語の中で呼ばれるあなたの名前を登録します。", Balloon(host));
        Assert.Equal("chara01_01", Object.FindObjectOfType<csTutorial>().GetComponentInChildren<csTalkChar>().TexRear.mainTexture.name);
        host.Run("click Tutorial(Clone)");
        host.Run("wait 4");
        // The second click comes after a four-second wait, so the row's text has finished typing
        // before it.
        host.Run("click Tutorial(Clone)");
        Assert.StartsWith("登録のお礼に虫眼鏡", Balloon(host));
        host.Run("tap csStoryBtnImg.OnBtnClick");
        host.Run("wait 1");
        return host;
    }

    [Fact]
    public void ThePopupKeyTutorialPlaysOverTheNamePopupAndItsClearGivesTheLoupe()
    {
        GameHost host = NamePopupTutorial(LoginTests.NewDataFolder());
        Assert.Null(Balloon(host));
        // Clearing tutorial 2 gives the user one of item 20001.
        Assert.Equal(1, User(host).Items["20001"]);
        // tt.ztx now holds "2", the id of the cleared tutorial, which has not yet been sent to the
        // server.
        Assert.Equal("2", csFileManager.readFile("tt.ztx"));
        Assert.Contains("MainRoot/RegistNamePopup(Clone)/inputFirstName", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void TheFirstStorysLastRowPlaysItsTutorialOverTheStoryAndTheClearShowsTheHpInTheHeader()
    {
        GameHost host = StoryPlayTests.FirstStory();
        // Three story advances reach the last row, where the tutorial's balloon appears.
        for (int i = 0; i < 3; i++) { host.Run("tap csStory.OnUpdateToStory"); host.Run("wait 3"); }
        Assert.Equal("最初の事件、おつかれさまでした。", Balloon(host));
        host.Run("tap csStory.OnUpdateToStory");
        host.Run("wait 2");
        Assert.StartsWith("scene: Story", host.Run("show"));
        // The ticket label reads 4 before the tutorial and 5 after it.
        Assert.Contains("labelTicket: 4", host.Run("show"));
        PlayThrough(host);
        Assert.Contains("labelTicket: 5", host.Run("show"));
        host.Run("tap csStory.OnUpdateToStory");
        host.Run("wait 3");
        Assert.StartsWith("scene: StoryResult", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void TheCoinRecordReplyOnTheMapWaitsForItsTutorialWhoseClearStartsTheFollowUp()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csGameManager.MoveSceneHome");
        host.Run("wait 2");
        host.Run("tap csGemHistoryPopup.showPopup");
        host.Run("wait 2");
        Assert.Equal("ここでは、コインを手に入れたり使ったりした記録が見られます。", Balloon(host));
        Assert.DoesNotContain("labelHistory", host.Run("show"));
        PlayThrough(host);
        Assert.Contains("labelHistory: ", host.Run("show"));
        host.Run("wait 4");
        Assert.Equal("困ったときは、メニューのヘルプを見てください。", Balloon(host));
        // The coins read 40 after the first tutorial and 45 after the follow-up.
        Assert.Contains("GemLabelCount/countupEffect: 40", host.Run("show"));
        PlayThrough(host);
        Assert.Null(Balloon(host));
        Assert.Contains("GemLabelCount/countupEffect: 45", host.Run("show"));
        // tt.ztx joins the two cleared ids with ':', the coin record's 3 and its follow-up's 4.
        Assert.Equal("3:4", csFileManager.readFile("tt.ztx"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // A start that cannot reach the server keeps tt.ztx; the next login sends it once (the server marks them done), so
    // the tutorial does not fire again.
    [Fact]
    public void ARestartSendsTheClearedTutorialsOnceAndTheyDoNotFireAgain()
    {
        string data = LoginTests.NewDataFolder();
        NamePopupTutorial(data).Stop();
        GameHost host = new GameHost(data, true);
        host.Boot(null);
        // An eight-second boot wait; tt.ztx still holds "2" afterwards because nothing reached the
        // server.
        host.Run("wait 8");
        Assert.Equal("2", csFileManager.readFile("tt.ztx"));
        host.Stop();
        host = LoginTests.Start(data);
        Assert.Equal(new[] { "2" }, User(host).FinishedTutorials);
        // Once the server has the id, tt.ztx is emptied.
        Assert.Equal("", csFileManager.readFile("tt.ztx"));
        host.Run("tap csRegistNamePopup.showPopup RegistName false");
        host.Run("wait 2");
        Assert.Null(Balloon(host));
        host.Stop();
    }

    // A tutorial fires for its start type and detail in its scene only (the map's coin record and follow-up not in Login),
    // one at a time.
    [Fact]
    public void ATutorialMatchesItsSceneAndDetailAndOnlyOnePlaysAtATime()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        Assert.False(csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Network, "PaymentCoinRecord"));
        Assert.False(csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.FinishTutorial, "3"));
        Assert.False(csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Popup, "MoveDevice"));
        Assert.True(csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Popup, "RegistName"));
        // The second identical check returns false because the first call already started this
        // tutorial.
        Assert.False(csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Popup, "RegistName"));
        host.Stop();
    }
}
