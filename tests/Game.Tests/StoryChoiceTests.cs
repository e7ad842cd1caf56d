using UnityEngine;
using Xunit;

public class StoryChoiceTests
{
    internal static GameHost Scene(string sceMasterId, GameHost host = null)
    {
        // With no host a new user starts; passing a host keeps its server state, so choices saved
        // earlier carry over.
        host = host ?? LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csGameManager.SaveStorySettingData True False False");
        host.Run("tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY " + sceMasterId + " 1");
        host.Run("wait 3");
        return host;
    }

    // Runs the steps (a tap on the story for "", a click on a choice button with its handler, else a command, each with a
    // wait) and gives the balloon's text.
    internal static string Play(GameHost host, params string[] steps)
    {
        foreach (string step in steps)
        {
            // An empty step stands for a tap on the story.
            host.Run(step == "" ? "tap csStory.OnUpdateToStory" : step);
            // "click" only presses the button; the choice is taken when its OnSelect handler runs.
            if (step.StartsWith("click ")) host.Run("tap csSelectObj.OnSelect");
            host.Run("wait 3");
        }
        return ProgressTests.Text(host);
    }

    // Scene 1 to its choice, the RegistName popup on the way.
    internal static GameHost ToTheChoice(GameHost host = null)
    {
        host = Scene("01_01_02_01_01", host);
        // Four taps bring up the RegistName popup; after OK, two more taps reach the choice row.
        Play(host, "", "", "", "");
        Assert.Equal("さて、どこから調べようか？", Play(host, "tap csRegistNamePopup.OnOk", "", ""));
        return host;
    }

    [Fact]
    public void TheDetectivesFirstScenePlaysThroughAChoiceAndItsJumpToItsQRow()
    {
        GameHost host = ToTheChoice();
        string screen = host.Run("show");
        Assert.Contains("label MainRoot/Story/selectObj/btnSelects0: 書斎を調べる", screen);
        Assert.Contains("label MainRoot/Story/selectObj/btnSelects1: 廊下を調べる", screen);
        // A tap on the story while the choice is up changes nothing: only a button goes on.
        Play(host, "");
        Assert.Equal(screen, host.Run("show"));
        Assert.Equal("書斎の扉は、内側から鍵がかかっていた。", Play(host, "click btnSelects0"));
        Assert.DoesNotContain("btnSelects", host.Run("show"));
        Assert.Equal("密室、というわけか…", Play(host, ""));
        Assert.Equal("ひとまず、住人に話を聞いてみよう。", Play(host, ""));
        Assert.Equal(csStory.PageType.QUIT, Object.FindObjectOfType<csStory>().Row.Page);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // Two choices of the thief story land on their own rows; the choice a scene saved (left with the break button) is the
    // one the next scene's OS row jumps to.
    [Fact]
    public void AChoiceJumpsToItsLinkAndAnOldSelectRowTakesTheSavedChoice()
    {
        GameHost host = Scene("01_01_03_01_01");
        Assert.Equal("ふふ、追いつけるかな？", Play(host, "", "", "", "click btnSelects0"));
        // Plays the thief scene again on the same host so the other choice can be taken.
        Scene("01_01_03_01_01", host);
        Assert.Equal("ジリリリリ！館内に警報が鳴り響いた。", Play(host, "", "", "", "click btnSelects1"));
        host.Stop();

        host = ToTheChoice();
        // The break button leaves the scene with choice 1 saved.
        Play(host, "click btnSelects1", "tap csStory.OnBreak");
        Scene("01_01_02_02_01", host);
        // The OS row of the next scene jumps to the saved hallway choice, not to the study.
        Assert.Equal("（さっき調べた場所を思い出す…）", Play(host, "", "", ""));
        Assert.Equal("窓の下には、泥だらけの足跡が残っていた。", Play(host, ""));
        host.Stop();
    }

    // A doubt on a D row lights an orb, on an N row it does not; a doubt on another row gets the speaker's fail line as a
    // row of its own (the doubted row keeps its text), or none when the speaker has no fail line.
    [Fact]
    public void ADoubtOnADRowLightsAnOrbAndOnAnotherRowGetsTheFailLine()
    {
        GameHost host = Scene("01_01_02_03_01");
        csStoryDoubtOrbs orbs = Object.FindObjectOfType<csStory>().UserStatusView.DoubtOrbs;
        Assert.Equal("鍵は一晩中、私の部屋にありました。", Play(host, "", ""));
        host.Run("tap csStory.OnDoubt");
        host.Run("wait 2");
        Assert.NotNull(Object.FindObjectOfType<csDoubtLightOrbAnimation>());
        // "wait 0" is a step that only adds Play's 3 s wait, so the orb animation is found first.
        Assert.Equal("私は、何も見ていません…", Play(host, "wait 0"));
        Assert.Equal(1, orbs.DoubtOrbCnt);
        // On the N row the doubt goes on to the next row with no orb.
        Assert.Equal("犯人は、この中にいる。", Play(host, "tap csStory.OnDoubt"));
        Assert.Equal(1, orbs.DoubtOrbCnt);
        Assert.Equal("美咲さん、あなたですね？", Play(host, "click btnSelects0"));
        host.Run("tap csStory.OnDoubt");
        host.Run("wait 2.3");
        // With no steps, Play only reads the fail line that the doubt added.
        Assert.Equal("いや、それは違うな…", Play(host));
        Assert.Equal(1, orbs.DoubtOrbCnt);
        csStory story = Object.FindObjectOfType<csStory>();
        // The doubted row stays in the list with its own text.
        Assert.Contains(story.ListStoryData, row => row.content == "美咲さん、あなたですね？");
        Assert.Equal("そんな…違います！", Play(host, ""));
        // The count is taken before the doubt to show that a speaker with no fail line adds no
        // row.
        int rows = story.ListStoryData.Count;
        host.Run("tap csStory.OnDoubt");
        host.Run("wait 2.3");
        Assert.Equal("真実は、いつもひとつだ。", Play(host));
        Assert.Equal(rows, story.ListStoryData.Count);
        host.Stop();
    }
}
