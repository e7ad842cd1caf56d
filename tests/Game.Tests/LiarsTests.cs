using System.Reflection;
using UnityEngine;
using Xunit;

public class LiarsTests
{
    // The detective stage's second scene played to its end, which goes to the liars (5 HP, 1 spent).
    private static GameHost ToLiars()
    {
        GameHost host = StoryChoiceTests.Scene("01_01_02_02_01");
        StoryChoiceTests.Play(host, "tap csStory.OnSwitchSkip", "");
        return host;
    }

    private static UserState User(GameHost host)
    {
        return host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID);
    }

    // An empty face does nothing; a hint after its question; back (the animation's event) to the doubt part's intro, whose
    // "no" comes back to the liars; a face opens its statements.
    [Fact]
    public void TheLiarsGiveHintsGoBackToTheIntroAndOpenASuspectsStatements()
    {
        GameHost host = ToLiars();
        host.Run("tap csStoryResultKaitouLiars.OnSelect05");
        host.Run("tap csStoryResultKaitouLiars.OnHint02");
        host.Run("tap csPopup.OnYes");
        Assert.Contains("lbMessage: 鍵を管理していた", host.Run("show"));
        host.Run("tap csPopup.OnOk");
        host.Run("tap csStoryResultKaitouLiars.OnPrev");
        host.Run("wait 1");
        host.Run("tap csStoryResultKaitouLiars.evStartAnimation");
        host.Run("tap csStoryResultKaitouStartDoubts.OnNext");
        Assert.Contains("lbMessage: これまでのストーリーを振り返りますか？", host.Run("show"));
        host.Run("tap csPopup.OnNo");
        host.Run("wait 1");
        host.Run("tap csStoryResultKaitouStartDoubts.evStartAnimation");
        host.Run("wait 2");
        host.Run("tap csStoryResultKaitouLiars.OnSelect02");
        string screen = host.Run("show");
        Assert.Contains("labelCharInfo: 執事", screen);
        Assert.Contains("speechItems1/labelSpeech: 鍵は一晩中、私の部屋にありました。", screen);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // A statement's hint is its own; a tap on a statement not selected selects it, a second one accuses: the solution
    // plays, and the stage's end is perfect for the liar's lie, failed (not cleared) for another statement.
    [Fact]
    public void AccusingAStatementPlaysTheSolutionAndDecidesTheStageResult()
    {
        // "1" is the liar's lie and gives a perfect end; "0" is another statement and fails the
        // stage.
        foreach (string speech in new[] { "1", "0" })
        {
            GameHost host = ToLiars();
            host.Run("tap csStoryResultKaitouLiars.OnSelect02");
            host.Run("tap csStoryResultSpeechesSubListItem.OnHint");
            Assert.Contains("lbMessage: 書斎の扉は内側から鍵がかかっていた", host.Run("show"));
            host.Run("tap csPopup.OnOk");
            // The other statement is selected first, so the next click selects this one and the
            // third accuses it. For "1" that is speechItems0, then speechItems1 twice.
            host.Run("click speechItems" + (1 - int.Parse(speech)));
            host.Run("click speechItems" + speech);
            host.Run("wait 1");
            // A click on a statement that is not selected only selects it, so the result screen
            // stays.
            Assert.StartsWith("scene: StoryResult", host.Run("show"));
            host.Run("click speechItems" + speech);
            host.Run("wait 3");
            Assert.Contains("labelSceneSubTitle: 犯人はこの中にいる", host.Run("show"));
            // Accusing moves the user's scene on to the next one, for a right and a wrong
            // statement alike.
            Assert.Equal("01_01_02_03_01", User(host).SceMasterId);
            // sendEndStage is not public, so reflection calls it to end the stage without playing
            // the scene through. "13" is passed as it stands.
            typeof(csStory).GetMethod("sendEndStage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Object.FindObjectOfType<csStory>(), new object[] { "13" });
            host.Run("wait 3");
            Assert.Equal(speech == "1" ? csStoryResult.StoryResultType.DetectPerfect : csStoryResult.StoryResultType.DetectFail,
                ((csStoryResultSwapData)csGameManager.getInstance.SwapData).ResultType);
            // Only the perfect end records the stage as cleared.
            Assert.Equal(speech == "1", User(host).ClearedStages.Contains("01_01_02"));
            Assert.Empty(Player.Exceptions);
            // Each pass stops its host before the next starts its own game, as one game runs per
            // process at a time.
            host.Stop();
        }
    }

    // Yes to the intro's question replays the scene before the liars (its HP spent, the user's scene kept), whose end comes
    // back to the liars.
    [Fact]
    public void ReminiscingReplaysTheSceneAndComesBackToTheLiars()
    {
        GameHost host = ToLiars();
        host.Run("tap csStoryResultKaitouLiars.OnPrev");
        host.Run("wait 1");
        host.Run("tap csStoryResultKaitouLiars.evStartAnimation");
        host.Run("tap csStoryResultKaitouStartDoubts.OnNext");
        host.Run("tap csPopup.OnYes");
        host.Run("wait 1");
        host.Run("tap csStoryResultKaitouStartDoubts.evStartAnimation");
        host.Run("wait 5");
        string screen = host.Run("show");
        Assert.Contains("labelSceneSubTitle: 住人たちの証言", screen);
        Assert.Contains("labelMessage: [000000]メイドの美咲です。旦那様の書斎には、誰も入れません。", screen);
        // 5 HP, less 1 for the scene before the liars and 1 for its replay, leaves 3.
        Assert.Equal(3, User(host).Hp);
        host.Run("tap csStory.OnSwitchSkip");
        host.Run("wait 2");
        host.Run("tap csStory.OnUpdateToStory");
        host.Run("wait 3");
        Assert.Equal("01_01_02_02_01", User(host).SceMasterId);
        Assert.Equal(csStoryResult.StoryResultType.DetectLiars, ((csStoryResultSwapData)csGameManager.getInstance.SwapData).ResultType);
        host.Run("tap csStoryResultKaitouLiars.OnSelect01");
        Assert.Contains("labelCharInfo: メイド 美咲", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // The top page's debug button: the new user's stage (the money story's) has no liars, so a face has no data.
    [Fact]
    public void AStageWithoutLiarsHasNoFaces()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        csGameManager.getInstance.bDebugMode = true;
        host.Run("tap csTopDetectTopPage.OnMoveResultLiars");
        host.Run("wait 2");
        host.Run("tap csStoryResultKaitouLiars.OnSelect01");
        Assert.Contains("lbMessage: この容疑者のデータがありません。", host.Run("show"));
        csGameManager.getInstance.bDebugMode = false;
        host.Stop();
    }
}
