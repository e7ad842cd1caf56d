/*
 * Checks pages opened from the StoryMap. `ShowProfileOf2` goes home, opens the profile list,
 * checks its first entry and picks a profile button, returning the screen. A file entry appears in
 * that profile only after its stage is marked cleared on the server. A story group asks for
 * confirmation, and Yes moves to the ReadyStory scene.
 */
using UnityEngine;
using Xunit;

public class StoryMapProfileTests
{
    /// <summary>
    /// Each call moves home again, so the second call shows the profile after the server record was
    /// changed.
    /// </summary>
    private static string ShowProfileOf2(GameHost host)
    {
        host.Run("tap csGameManager.MoveSceneHome");
        host.Run("wait 3");
        host.Run("tap csStoryMap.OnShowProfile");
        host.Run("wait 1");
        Assert.Contains("profileItems0/labelTitle: 助手の手帳", host.Run("show"));
        host.Run("tap csStoryMapDetectProfileButton.OnProfileSelected");
        return host.Run("show");
    }

    [Fact]
    public void TheProfilesOpenAtTheActorSwitchAndAFileOpensOnceItsStageIsCleared()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        string screen = ShowProfileOf2(host);
        Assert.Contains("profileItems0/labelTitle: 洋館の主人", screen);
        Assert.DoesNotContain("主人の秘密", screen);
        host.Run("tap csStoryMapDetectProfile.OnClose");
        host.Run("wait 2");
        Assert.DoesNotContain("csStoryMapDetectProfile", host.Run("show"));

        // Only the server record gets the cleared stage; the next `ShowProfileOf2` shows the file
        // that this unlocks.
        host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID).ClearedStages.Add("01_01_01");
        Assert.Contains("profileItems1/labelTitle: 主人の秘密", ShowProfileOf2(host));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void AStoryGroupAsksAndYesGoesToTheReadyStory()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csGameManager.MoveSceneHome");
        host.Run("wait 3");
        host.Run("tap csStoryMap.OnSelectStoryGroup");
        host.Run("wait 1");
        host.Run("tap csStoryGroupItem.OnMoveStory");
        Assert.Contains("lbMessage: 第3話", host.Run("show"));
        host.Run("tap csPopup.OnYes");
        host.Run("wait 3");
        string screen = host.Run("show");
        Assert.StartsWith("scene: ReadyStory", screen);
        Assert.Contains("labelTitle: 第1話", screen);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }
}
