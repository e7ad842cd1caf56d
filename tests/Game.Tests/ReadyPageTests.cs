/*
 * Opens the ready pages from their prefabs on a logged-in host and checks what they show and where
 * they lead. The money page test fills its swap data from the current story, empties HP to reach
 * the charge popup, refills with the free charge and then loads the story, spending 1 HP. The
 * thief page test moves both the server and the game to a later scene before the page opens. The
 * mission test moves the server to a scene with no mission.
 */
using UnityEngine;
using Xunit;

public class ReadyPageTests
{
    /// <summary>
    /// Shorthand for the game manager singleton that every test reads.
    /// </summary>
    private static csGameManager GM { get { return csGameManager.getInstance; } }

    // The user on the server stand-in (the state it keeps in server.json).
    private static UserState ServerUser(GameHost host)
    {
        return host.Server.GetUser(GM.GameInfo.UserInfo.UserID);
    }

    [Fact]
    public void TheMoneyReadyPageShowsItsTitlesAndShortOfHpASharesFreeChargeLetsItLoadTheStory()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        StoryInfo info = GM.GameInfo.CurrentStoryInfo;
        csReadyStorySwapData data = new csReadyStorySwapData(csGameManager.SceneState.STORY_MAP, 0, 6);
        // Fills the money data with the current scene id and its HP need; the other fields get
        // empty strings and 0.
        data.MoneyData.setData(info.SceMasterId, info.NeedHPTicket, "", "", "", "", "", 0);
        csReadyStoryMoneyPage page = csAssistFunc.LoadTargetProjectPrefab<csReadyStoryMoneyPage>(C.MAINROOT(), "ReadyStory", "ReadyStoryMoneyPage");
        page.Init(data);
        host.Run("wait 1");
        Texture title = page.transform.Find("texStageTitle").GetComponent<UITexture>().mainTexture;
        // The title texture is found by the scene id, as its name shows.
        Assert.Equal("TITLES/img_story_title_01_01_01_01_01.zmg", title.name);
        Assert.Equal(1, title.width);

        GM.GameInfo.StatusInfo.HP = 0;
        host.Run("tap csReadyStoryMoneyPage.OnMoveStory");
        host.Run("wait 1");
        Assert.Contains("ストーリーを読むにはHPが1必要です。", host.Run("show"));
        host.Run("tap csCoinToHpDefaultPopup.OnFreeCharge");
        host.Run("wait 1");
        // The free charge refills HP from 0 to 5.
        Assert.Equal(5, GM.GameInfo.StatusInfo.HP);
        host.Run("tap csCoinToHpDefaultPopup.OnClose");
        host.Run("tap csReadyStoryMoneyPage.OnMoveStory");
        host.Run("wait 1");
        Assert.Equal(csGameManager.SceneState.LOAD_STORY, GM.eSceneState);
        // Reading the story spends 1 HP, recorded in the swap data that LOAD_STORY carries.
        Assert.Equal(1, GM.CheckSwapData<csLoadStorySwapData>().UsedHp);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // The ready page given a title number shows it beside the title; the money ready page started without data throws nothing.
    [Fact]
    public void TheReadyPageShowsItsTitleNumberAndTheMoneyPageStartsWithoutData()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        csAssistFunc.LoadTargetProjectPrefab<csReadyStoryPage>(C.MAINROOT(), "ReadyStory", "ReadyStoryPage").Init("01_01_01_01_01", "第1話", "消えた百万円");
        // Loaded with no Init call; the test needs only that nothing throws.
        csAssistFunc.LoadTargetProjectPrefab<csReadyStoryMoneyPage>(C.MAINROOT(), "ReadyStory", "ReadyStoryMoneyPage");
        host.Run("wait 1");
        string screen = host.Run("show");
        Assert.Contains("labelTitleNumber: 第1話", screen);
        Assert.Contains("labelTitle: 消えた百万円", screen);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void TheThiefReadyPageGoesBackToTheFirstSceneOfTheStage()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        // Server and game are both moved to the stage's third scene so the page offers a return to
        // the first.
        ServerUser(host).SceMasterId = "01_01_01_03_01";
        GM.GameInfo.CurrentStoryInfo.setSceneMasterId("01_01_01_03_01");
        GameObject page = csAssistFunc.LoadResObj("Project/Detect/Prefabs/ReadyStory/ReadyStoryKaitouPage");
        host.Run("wait 1");
        Assert.True(page.transform.Find("objBtnReturnFirst").gameObject.activeSelf);

        // The show animation's end event is sent before the return button is tapped.
        host.Run("tap csReadyStoryKaitouPage.evEndShowAnimation");
        host.Run("tap csReadyStoryKaitouPage.OnBackToFirst");
        host.Run("wait 1");
        // The return writes the first scene id to both the server and the game; the page then
        // shows the first episode and hides its button.
        Assert.Equal("01_01_01_01_01", ServerUser(host).SceMasterId);
        Assert.Equal("01_01_01_01_01", GM.GameInfo.CurrentStoryInfo.SceMasterId);
        Assert.Contains("labelTitle: 第1話", host.Run("show"));
        Assert.False(page.transform.Find("objBtnReturnFirst").gameObject.activeSelf);
        host.Stop();
    }

    [Fact]
    public void TheMissionPageShowsTheUsersMissionAndWithoutOneSaysSo()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        GM.MoveScene(csGameManager.SceneState.MISSION, new csMissionKaitouSwapData(csGameManager.SceneState.TOPPAGE, 1, 0));
        host.Run("wait 2");
        Assert.Contains("labelTEST: 書斎の金庫から「青い瞳」を盗み出せ。", host.Run("show"));

        // A scene with no mission on the server, so the page shows both a failed-fetch message and
        // the no-mission message.
        ServerUser(host).SceMasterId = "01_01_01_02_01";
        GM.MoveScene(csGameManager.SceneState.MISSION, new csMissionKaitouSwapData(csGameManager.SceneState.TOPPAGE, 1, 0));
        host.Run("wait 2");
        string screen = host.Run("show");
        Assert.Contains("lbMessage: データを取得できませんでした。\\nホームに戻ります。", screen);
        Assert.Contains("lbMessage: ミッションがありません。", screen);
        host.Stop();
    }
}
