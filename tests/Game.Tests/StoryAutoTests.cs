using UnityEngine;
using Xunit;

public class StoryAutoTests
{
    /// <summary>
    /// Starts the scene from TOPPAGE as a MAINSTORY and gives it 3 s to load before fetching the
    /// one csStory.
    /// </summary>
    private static csStory Play(GameHost host, string scene)
    {
        host.Run("tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY " + scene + " 1");
        host.Run("wait 3");
        return Object.FindObjectOfType<csStory>();
    }

    /// <summary>
    /// Steps in 0.1 s waits with no step limit, so it returns only once the balloon's text has
    /// finished typing.
    /// </summary>
    private static void WaitTyped(GameHost host, csStory story)
    {
        while (!story.Draw.isTypeEffectDone()) host.Run("wait 0.1");
    }

    // Auto play off: a row waits for a tap, but a controller 1 row goes on alone; on (the header's button): each row
    // goes on 2 s after its text, and a tap in those 2 s goes on at once and leaves the next row its full 2 s. Skip
    // runs through the rows to the Q row and ends there.
    [Fact]
    public void AutoPlayAndSkipStepTheRows()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csGameManager.SaveStorySettingData True False False");
        csStory story = Play(host, "01_01_02_02_01");
        host.Run("tap csStory.OnSwitchSkip");
        host.Run("wait 3");
        // Skip stops on the QUIT row and turns itself off there.
        Assert.Equal((csStory.PageType.QUIT, false), (story.Row.Page, story.IsSkip));

        story = Play(host, "01_01_02_02_01");
        // With auto play off, row 1 still waits for a tap after 4 s.
        host.Run("wait 4");
        Assert.Equal(1, story.Row.Idx);
        // Row 1's text is already typed, so once auto play is on the move to row 2 comes within
        // its 2 s.
        host.Run("tap csStoryAutoPlayBtn.OnTouchBtn");
        host.Run("wait 2.5");
        Assert.Equal(2, story.Row.Idx);
        WaitTyped(host, story);
        // This uses 1.8 s of row 2's 2 s, so the tap must be what moves it on.
        host.Run("wait 1.8");
        host.Run("tap csStory.OnUpdateToStory");
        host.Run("wait 1.5");
        Assert.Equal(3, story.Row.Idx);
        // Row 3 was still showing 1.5 s after the tap, so it got a full 2 s rather than the 0.2 s
        // left over from row 2.
        host.Run("wait 1.5");
        Assert.Equal(4, story.Row.Idx);
        // Auto play goes off again, so row 4 waits for the tap below.
        host.Run("tap csStoryAutoPlayBtn.OnTouchBtn");
        host.Run("wait 4");
        host.Run("tap csStory.OnUpdateToStory");
        host.Run("wait 4");
        Assert.Equal(5, story.Row.Idx);
        // With auto play off, one tap from row 5 lands on row 8, so the rows in between go on
        // without a tap.
        host.Run("tap csStory.OnUpdateToStory");
        host.Run("wait 4");
        Assert.Equal(8, story.Row.Idx);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // The test story's StaffRoll row: the staff roll plays its t_staffroll rows over the story, the header and the
    // balloon hidden; at its end the row's text and the header come back, and the story goes on to its end (home).
    [Fact]
    public void TheStaffRollKeyPlaysTheStaffRollAndGoesBackToTheStory()
    {
        string data = LoginTests.NewDataFolder();
        GameHost host = LoginTests.Start(data);
        host.Run("tap csGameManager.SaveStorySettingData True False False");
        host.Stop();
        // The flag is static, so it is on only for this Start and cleared at once. The same data
        // folder keeps the settings saved above.
        C.IsSampleStoryTestMode = true;
        host = LoginTests.Start(data);
        C.IsSampleStoryTestMode = false;
        // Two taps reach the StaffRoll row.
        host.Run("tap csStory.OnUpdateToStory");
        host.Run("wait 2");
        host.Run("tap csStory.OnUpdateToStory");
        host.Run("wait 2");
        string screen = host.Run("show");
        Assert.Contains("label MainRoot/StaffRollPage(Clone)/staff01: 制作 探偵ストーリー制作チーム", screen);
        Assert.DoesNotContain("StoryUserStatusView/title", screen);
        Assert.DoesNotContain("labelMessage", screen);
        // By 4 s later the staff roll has ended and the story is drawn again.
        host.Run("wait 4");
        screen = host.Run("show");
        Assert.DoesNotContain("StaffRollPage", screen);
        Assert.Contains("StoryUserStatusView/title", screen);
        Assert.Contains("labelMessage: [000000]スタッフロールのテストです。", screen);
        host.Run("tap csStory.OnUpdateToStory");
        host.Run("wait 2");
        host.Run("tap csStory.OnUpdateToStory");
        host.Run("wait 2");
        Assert.StartsWith("scene: StoryMap", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // The next scene loads inside the Story scene (csStory.loadStoryNextScene, which the STEndScene reply's "scene"
    // answer calls): the server's current scene of the stage, here moved on as STEndScene will, plays from its first row.
    [Fact]
    public void TheNextSceneLoadsAndPlaysInTheSameStoryScene()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csGameManager.SaveStorySettingData True False False");
        csStory story = Play(host, "01_01_02_01_01");
        WaitTyped(host, story);
        host.Run("wait 1");
        // Moves the server's current scene on as STEndScene would, so that the load picks this
        // scene.
        host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID).SceMasterId = "01_01_02_02_01";
        host.Run("tap csStory.loadStoryNextScene");
        host.Run("wait 3");
        // The same instance shows that the next scene loaded without reloading the Story scene.
        Assert.Same(story, Object.FindObjectOfType<csStory>());
        Assert.Equal(("01_01_02_02_01", 1, 3), (story.GetStoryDatas<csStoryDatasDetect>().SceneMasterId, story.Row.Idx, csGameManager.getInstance.GameInfo.StatusInfo.HP));
        Assert.Contains("labelMessage: [000000]メイドの美咲です。旦那様の書斎には、誰も入れません。", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }
}
