/*
 * These tests drive the story result scene. Each builds a csStoryResultSwapData of one result
 * type, moves the game manager to STORY_RESULT without a stack, and reads the host's "show" dump
 * of the screen. InStory gets a story running first, so the result scene replaces a live scene.
 * MoveTo makes the move, waits and returns the dump. Money fills the money page's data with fixed
 * files, images and texts, varying only the clear flag, the end type and whether a clear item is
 * given. Every test ends by asserting that Player.Exceptions is empty, then stops the host.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The thief, money and generic result pages, reached as csStory reaches them: its swap data moved to without a stack.
public class StoryResultPagesTests
{
    static GameHost InStory(string sceMasterId)
    {
        // StoryChoiceTests.Scene opens the story at this scene master id, and the two-second wait
        // lets it finish loading before a result page is moved to.
        GameHost host = StoryChoiceTests.Scene(sceMasterId);
        host.Run("wait 2");
        return host;
    }

    static string MoveTo(GameHost host, csStoryResultSwapData data, int seconds = 2)
    {
        csGameManager.getInstance.MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, data);
        // Callers pass a longer wait for pages that take longer to settle, and the dump is taken
        // only after it.
        host.Run("wait " + seconds);
        return host.Run("show");
    }

    static csStoryResultSwapData Money(string flag, csStoryDatasMoney.EndType end, bool clearItem)
    {
        // The tests always pass NONE and two zeros here, so only the last argument, the result
        // type, differs between them.
        var data = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.MoneyPage);
        // Of these, the tests check "se_end" as the sound played, "end_ani" as the ending
        // animation, "img_advice" and "img_bg" as the advice textures, the advice text as typed,
        // and the clear-item title shown when clearItem is true.
        data.MoneyData.setData("01_01_01_01_01", end, "end_file", "end_ani", "se_end", "お金は計画的に。", 10, 20, "img_advice", 30, 40, "img_bg",
            flag, clearItem, "クリア特典", "アイテムを手に入れた。", "all_file", "all_ani");
        // The first string is the clear info's map content; the first money test expects it
        // unchanged in the ReadyStory swap data.
        data.MoneyData.ClearInfoData.setData("貯金は大事。", 1, 2, "map_img", 3, 4, "", "map_file", "map_ani", "map_se");
        return data;
    }

    [Fact]
    public void TheThiefResultShowsItsPointsAndSideStoriesAndGoesToTheSideStoryList()
    {
        GameHost host = InStory("01_01_03_01_01");
        var data = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.KaitouPage);
        // "10" and "20" are the values expected in labelExp and labelExpPlus; the array holds one
        // side story whose title appears as a list item.
        data.KaitouData.setResultData("P", "10", "20", new[] { new KaitouSideSceneData("01_01_01_02_02", "N", "予告状", "", "S", 0, "thumb_a") }, "サイドストーリーが解放されました");
        string screen = MoveTo(host, data);
        Assert.Contains("StoryResultKaitouPage(Clone)/labelExp: 10", screen);
        Assert.Contains("StoryResultKaitouPage(Clone)/labelExpPlus: 20", screen);
        Assert.Contains("labelUnlockStoryMessage: サイドストーリーが解放されました", screen);
        Assert.Contains("ResultSubStoryItem(Clone)/labelTest: 予告状", screen);
        // The expected text is fetched by its string key, so the assertion holds whatever that
        // key's text is.
        Assert.Contains(csGameManager.GetString("ST000022"), screen);
        // The side story item is clicked before the next-story tap, and that pair leads to the
        // side-story list page.
        host.Run("click ResultSubStoryItem(Clone)");
        host.Run("tap csStoryResultKaitouPage.OnThiefNextStory");
        host.Run("wait 2");
        Assert.Contains("page csStoryMapKaitouSubListPage", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // An unknown clear flag counts as NR: the ending, the clear item, the advice typed with its images, then the ready page.
    [Fact]
    public void TheMoneyEndingShowsTheClearItemThenTheAdviceThenTheReadyPage()
    {
        GameHost host = InStory("01_01_01_01_01");
        // A one-second wait catches the ending's sound and animation while the clear-item popup is
        // still up.
        string screen = MoveTo(host, Money("ZZ", csStoryDatasMoney.EndType.GoodMain, true), 1);
        Assert.Equal("se_end", csGameManager.getInstance.SoundMgr.getPlaySEName());
        Assert.Equal("end_ani", Object.FindObjectOfType<csStoryResultMoneyPage>().GetComponentInChildren<SsSprite>().Animation.name);
        Assert.Contains("lbTitle: クリア特典", screen);
        // Dismissing the clear-item popup lets the advice page appear; the three-second wait
        // covers the typing of the advice text.
        host.Run("tap csPopup.OnOk");
        host.Run("wait 3");
        Assert.Contains("StoryResultMoneyGoodNormalAdvice(Clone)/typeEffect: お金は計画的に。", host.Run("show"));
        var advice = Object.FindObjectOfType<csStoryResultMoneyGoodNormalAdvice>();
        // The textures named "img_advice" and "img_bg" in Money come back under "STEND/" with the
        // ".zmg" extension.
        Assert.Equal(new[] { "STEND/img_advice.zmg", "STEND/img_bg.zmg" }, advice.GetComponentsInChildren<UITexture>().Select(t => t.mainTexture.name));
        // objBtn being active shows that the advice page offers its next button after the typing.
        Assert.True(advice.transform.Find("objBtn").gameObject.activeSelf);
        host.Run("tap csStoryResultMoneyAdviceBase.OnNextProc");
        host.Run("wait 2");
        Assert.StartsWith("scene: ReadyStory", host.Run("show"));
        Assert.Equal("貯金は大事。", csGameManager.getInstance.CheckSwapData<csReadyStorySwapData>().MoneyData.ClearInfoData.MapContent);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // The branches after the ending: Dobon first, then EM/AC to the map's advice, ED/XX home (anything else: the test above).
    [Fact]
    public void TheMoneyEndingsBranchByEndTypeAndClearFlag()
    {
        GameHost host = InStory("01_01_01_01_01");
        // One host serves all five cases, and each MoveTo replaces the previous result. For
        // example ("ED", GoodMain) should end on the map scene, labelled "Home".
        foreach (var (flag, end, page) in new[] {
            ("EM", csStoryDatasMoney.EndType.Dobon, "Dobon"), ("EM", csStoryDatasMoney.EndType.GoodMain, "MapAdvice"), ("AC", csStoryDatasMoney.EndType.GoodMain, "MapAdvice"),
            ("ED", csStoryDatasMoney.EndType.GoodMain, "Home"), ("XX", csStoryDatasMoney.EndType.GoodMain, "Home") })
        {
            string screen = MoveTo(host, Money(flag, end, false), 3);
            // The map-advice check comes before the map-scene check, so a dump that holds the
            // map's advice page is not counted as Home. An unmatched screen yields the whole dump,
            // so a failure shows what was on screen.
            Assert.Equal(page, screen.Contains("csStoryMapMoneyAdvice") ? "MapAdvice" : screen.StartsWith("scene: StoryMap") ? "Home"
                : screen.Contains("MoneyDobonAdvice(Clone)/typeEffect") ? "Dobon" : screen.Contains("MoneyGoodNormalAdvice(Clone)/typeEffect") ? "Advice" : screen);
        }
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void TheGenericResultAsksToPlayTheSceneAgainAndItsReplayStartsTheStageOver()
    {
        GameHost host = InStory("01_01_03_01_01");
        // Result type None opens the generic page, whose HP label reads 4 for this player.
        Assert.Contains("StoryResultPage(Clone)/labelHP: labelHP = 4", MoveTo(host, new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.None)));
        host.Run("tap csStoryResultPage.OnOK");
        Assert.Contains("lbMessage: 第03話 シーン01をもう一度遊びますか？", host.Run("show"));
        // OK only closes the question and leaves the page in place; the second round answers Yes
        // and reaches ReadyStory.
        host.Run("tap csPopup.OnOk");
        host.Run("wait 1");
        Assert.DoesNotContain("popup", host.Run("show"));
        host.Run("tap csStoryResultPage.OnOK");
        host.Run("tap csPopup.OnYes");
        host.Run("wait 2");
        Assert.StartsWith("scene: ReadyStory", host.Run("show"));

        // The server-side user is set to a later scene of stage 01_01_02, so the replay's rewind
        // can be seen.
        UserState user = host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID);
        user.SceMasterId = "01_01_02_03_01";
        // The generic page also opens with null swap data.
        MoveTo(host, null);
        host.Run("tap csStoryResultPage.OnReplay");
        host.Run("wait 2");
        Assert.StartsWith("scene: Toppage", host.Run("show"));
        // The replay rewinds the user to the stage's first scene, turning 01_01_02_03_01 into
        // 01_01_02_01_01, and the game returns to the top page.
        Assert.Equal("01_01_02_01_01", user.SceMasterId);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }
}
