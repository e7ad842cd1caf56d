/*
 * Checks that story progress survives stopping the game. A scene paused at a row resumes there
 * with its earlier choice, and suspect cards return only to the scene they were saved with. A
 * bookmark item saves a place that the list can start again, and the story header buttons restore
 * HP and go to the shop. Restarts reuse one data folder, and each scene is reopened with
 * GameHandlerTheif.moveNextStory.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    // Scene 1 of the detective stage to its choice, the choice of the hall (row 9); gives the balloon's text.
    private static string ToTheHall(GameHost host)
    {
        return StoryChoiceTests.Play(StoryChoiceTests.ToTheChoice(host), "click btnSelects1");
    }

    /// <summary>
    /// Runs each newline-separated line as one host command, so a step list can be passed as one
    /// string.
    /// </summary>
    private static void Run(GameHost host, string lines)
    {
        foreach (string line in lines.Split('\n')) host.Run(line);
    }

    internal static string Text(GameHost host)
    {
        // Takes the first dump line holding follow/labelMessage and drops everything up to its
        // first ']'. With no ']', IndexOf gives -1 and the whole line is kept; with no such line,
        // the result is null.
        return host.Run("show").Split('\n').Where(l => l.Contains("follow/labelMessage")).Select(l => l.Substring(l.IndexOf("]") + 1)).FirstOrDefault();
    }

    [Fact]
    public void APausedSceneStartedAgainResumesAtItsRowWithItsChoice()
    {
        string data = LoginTests.NewDataFolder();
        GameHost host = LoginTests.Start(data);
        Assert.Equal("廊下の窓が開いている。雨が吹き込んでいた。", ToTheHall(host));
        // Each Stop in this test follows a pause, so the row found after the restart is the one
        // saved on pause.
        host.Run("pause");
        host.Stop();
        host = LoginTests.Start(data);
        Run(host, "tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY 01_01_02_01_01 1\nwait 3");
        Assert.Equal("廊下の窓が開いている。雨が吹き込んでいた。", Text(host));
        // Choice "1" still links to "hall", the option taken before the pause.
        Assert.Equal("hall", Object.FindObjectOfType<csStory>().GetSaveManager<csStorySaveManagerDetect>().getOldSelectedLink("1"));
        // The stage's next scene, run on to from this one, is saved under its own id.
        Assert.Equal("では昨夜、書斎の鍵を持っていたのは？", StoryChoiceTests.Play(host, "", "", ""));
        host.Run("pause");
        host.Stop();
        host = LoginTests.Start(data);
        Run(host, "tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY 01_01_02_02_01 1\nwait 3");
        Assert.Equal("では昨夜、書斎の鍵を持っていたのは？", Text(host));
        host.Stop();
    }

    // The suspect cards, the final decision and the cards' last links (the story's suspect popup records them) are saved
    // with the row and come back with it; another scene of the stage starts without them, its OS row still takes the choice.
    [Fact]
    public void APausedScenesSuspectsComeBackWithItAndAnotherSceneOfTheStageStartsWithout()
    {
        string data = LoginTests.NewDataFolder();
        GameHost host = LoginTests.Start(data);
        ToTheHall(host);
        csStorySaveManagerDetect save = Object.FindObjectOfType<csStory>().GetSaveManager<csStorySaveManagerDetect>();
        save.addSuspect("1", "3", "sus_3");
        save.FinalDesisionCharNo = "3";
        host.Run("pause");
        host.Stop();
        host = LoginTests.Start(data);
        Run(host, "tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY 01_01_02_01_01 1\nwait 3");
        save = Object.FindObjectOfType<csStory>().GetSaveManager<csStorySaveManagerDetect>();
        // Suspect joins choice and card as "1:3", and the last link joins choice and link as
        // "1:sus_3".
        Assert.Equal("1:3 3 1:sus_3", save.Suspect + " " + save.FinalDesisionCharNo + " " + save.SuspectLastLink);
        save.addSuspect("2", "4", "sus_4");
        // Entries are joined with ';', so the second suspect gives "1:sus_3;2:sus_4".
        Assert.Equal("1:sus_3;2:sus_4", save.SuspectLastLink);
        Run(host, "tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY 01_01_02_02_01 1\nwait 3");
        save = Object.FindObjectOfType<csStory>().GetSaveManager<csStorySaveManagerDetect>();
        // All three are empty strings here, so their concatenation is empty.
        Assert.Equal("", save.Suspect + save.FinalDesisionCharNo + save.SuspectLastLink);
        Assert.Equal("hall", save.getOldSelectedLink("1"));
        host.Stop();
    }

    [Fact]
    public void ABookmarkItemKeepsThePlaceAndTheListStartsItAgain()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        UserState user = host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID);
        user.Items["20002"] = 1;
        csGameManager.refreshUserItemDetect("20002", 1);
        ToTheHall(host);
        for (int i = 0; i < 2; i++)
            Run(host, "tap csStory.OnSiori\nwait 1\nclick Silver\ntap csStorySioriMenu.OnSelected\ntap csStorySioriMenu.CloseMenu true\nwait 1\ntap csPopup.OnOk");
        Assert.Single(user.Sioris);
        Assert.Equal(0, csGameManager.getInstance.GameInfo.getItemInfo<ItemInfoDetect>().Siori);
        Run(host, "tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY 01_01_03_01_01 1\nwait 3\ntap csStory.OnSioriList\nwait 1");
        // The list entry names the scene and row 9, the row ToTheHall stops at.
        Assert.Contains("labelSioris0: 事件発生 9", host.Run("show"));
        Run(host, "tap csStorySioriList.OnSelectSiori 0\nwait 3");
        Assert.Equal("廊下の窓が開いている。雨が吹き込んでいた。", Text(host));
        host.Stop();
    }

    [Fact]
    public void TheHeaderButtonsRepairHpAndGoToTheShop()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID).Coin = 5;
        Run(host, "tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY 01_01_03_01_01 1\nwait 3");
        // The server's coins were set to 5 before the story opened; the header shows 4 tickets,
        // then 5 once the HP repair is confirmed.
        Assert.Contains("labelTicket: 4", host.Run("show"));
        Run(host, "tap csStoryUserStatusView.OnHeaderRepairHp\nwait 1\ntap csPopup.OnYes\nwait 2");
        Assert.Contains("labelTicket: 5", host.Run("show"));
        // No on the shop prompt stays in the story scene; Yes then moves to the shop.
        Run(host, "tap csStoryUserStatusView.OnHeaderShop\nwait 1\ntap csPopup.OnNo\nwait 1");
        Assert.StartsWith("scene: Story", host.Run("show"));
        Run(host, "tap csStoryUserStatusView.OnHeaderShop\nwait 1\ntap csPopup.OnYes\nwait 3");
        Assert.StartsWith("scene: Shop", host.Run("show"));
        host.Stop();
    }
}
