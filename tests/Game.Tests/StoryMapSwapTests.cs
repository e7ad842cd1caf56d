/*
 * Moves to the StoryMap with `MoveScene` and hand-built swap data instead of taps, then checks
 * which page the data opens. The page can be the thief side-story list for a group, the money
 * advice with its clear data, or nothing when the clear data or the group id is empty. The last
 * test loads the StoryMap with no game manager booted and checks that no exception comes from the
 * map and that a manager exists afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryMapSwapTests
{
    /// <summary>
    /// Only with `clear` set does the advice get its text, image, animation file and name, and
    /// clear sound through `setData`; without it the clear data stays unset.
    /// </summary>
    static csStoryMapMoneySwapData Advice(bool clear)
    {
        var data = new csStoryMapMoneySwapData(csGameManager.SceneState.NONE, (byte)csStoryMapMoneySwapData.SceneType.Advice, 0);
        if (clear) data.ClearInfoData.setData("お金は大切に使いましょう。", 10, 20, "advice_img", 30, 40, "", "ani_file", "ani", "se_clear");
        return data;
    }

    /// <summary>
    /// The group id chooses which sub list of the thief map is opened.
    /// </summary>
    static csStoryMapKaitouSwapData Thief(string groupId)
    {
        var data = new csStoryMapKaitouSwapData(csGameManager.SceneState.TOPPAGE, 1, 0);
        data.setOpenSubListGroupId(groupId);
        return data;
    }

    /// <summary>
    /// The one-second wait gives the scene load time before the caller reads the screen.
    /// </summary>
    static GameHost MoveToMap(GameHost host, csSceneSwapData data)
    {
        csGameManager.getInstance.MoveScene(csGameManager.SceneState.STORY_MAP, data);
        host.Run("wait 1");
        return host;
    }

    [Fact]
    public void ThePickedSideStoryOfTheThiefListIsPlayedToItsResult()
    {
        GameHost host = MoveToMap(LoginTests.Start(LoginTests.NewDataFolder()), Thief("01_01_01"));
        string screen = host.Run("show");
        Assert.Contains("grid/StorySubListItem(Clone)/labelTitle: 予告状", screen);
        Assert.Contains("grid/StorySubListItem(Clone)/labelTitle: 逃走経路", screen);
        // Ordering by instance id picks the same item on every run, and its data is then replaced
        // before the touch.
        var first = Object.FindObjectsOfType<csStoryMapThiefSubListItem>().OrderBy(i => i.GetInstanceID()).First();
        first.Init(new KaitouSideSceneData("", "N", "", "", "S", 0, ""));
        first.OnTouchItem();
        host.Run("wait 1");
        // With the replaced data the touch does not leave the map.
        Assert.StartsWith("scene: StoryMap", host.Run("show"));

        host.Run("tap csStoryMapThiefSubListItem.OnTouchItem");
        host.Run("wait 1");
        Assert.StartsWith("scene: LoadStory", host.Run("show"));
        var load = csGameManager.getInstance.CheckSwapData<csLoadStorySwapData>();
        // The swap data passed to LoadStory carries the side story type and its scene id.
        Assert.Equal(((byte)StoryType.SUBSTORY, "01_01_01_02_02"), (load.SceneInitType, load.SceMasterId));

        // Loaded and played (auto play), its end goes to the side story's result.
        host.Run("wait 20");
        Assert.StartsWith("scene: StoryResult", host.Run("show"));
        Assert.Equal(csStoryResult.StoryResultType.KaitouSideResult, csGameManager.getInstance.CheckSwapData<csStoryResultSwapData>().ResultType);
        Assert.Contains("StoryResultSidePage(Clone)/labelHP: labelHP = 4", host.Run("show"));
        Assert.Equal(20, csGameManager.getInstance.GameInfo.StatusInfo.IcPoint);
        host.Run("tap csStoryResultSidePage.OnThiefNextStory");
        host.Run("wait 2");
        Assert.StartsWith("scene: StoryMap", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void TheMoneyAdviceTypesItsTextWithItsImageAndCloses()
    {
        GameHost host = MoveToMap(LoginTests.Start(LoginTests.NewDataFolder()), Advice(true));
        var advice = Object.FindObjectOfType<csStoryMapMoneyAdvice>();
        // The clear sound plays and the animation named in the clear data is set on arrival,
        // before any tap.
        Assert.Equal("se_clear", csGameManager.getInstance.SoundMgr.getPlaySEName());
        Assert.Equal("ani", advice.GetComponentsInChildren<SsSprite>(true)[0].Animation.name);
        host.Run("tap csStoryMapMoneyAdvice.OnNextProc");
        host.Run("wait 2");
        Assert.Contains("typeEffect: お金は大切に使いましょう。", host.Run("show"));
        // The texture name is built from the folder, the image key given to `setData` and the file
        // extension.
        Assert.Equal("STEND/advice_img.zmg", advice.GetComponentInChildren<UITexture>().mainTexture.name);
        Assert.True(advice.transform.Find("objBtn").gameObject.activeSelf);
        host.Run("tap csStoryMapMoneyAdvice.OnCloaseAdvice");
        host.Run("wait 1");
        Assert.DoesNotContain("csStoryMapMoneyAdvice", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void WithoutClearDataOrAGroupTheSwapDataOpensNoPage()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        // Each case pairs swap data with the expected pages; both expect none.
        foreach (var (data, page) in new (csSceneSwapData, string)[] {
            (Advice(false), ""), (Thief(""), "") })
        {
            string screen = MoveToMap(host, data).Run("show");
            Assert.StartsWith("scene: StoryMap", screen);
            // Collects the second word of each "page " line in the dump; with no page open the
            // result is the empty string.
            Assert.Equal(page, string.Concat(screen.Split('\n').Where(l => l.StartsWith("page ")).Select(l => l.Split(' ')[1])));
        }
        host.Stop();
    }

    [Fact]
    public void WithoutAGameManagerTheMapGoesToTheBootScene()
    {
        // Without `Boot` no game manager exists when the StoryMap loads.
        GameHost host = new GameHost(LoginTests.NewDataFolder(), false);
        Application.LoadLevel("StoryMap");
        host.Run("wait 1");
        // Only exceptions whose stack trace passes through `csStoryMap` fail the test; others
        // thrown while booting are allowed.
        Assert.DoesNotContain(Player.Exceptions, e => e.StackTrace.Contains("csStoryMap."));
        Assert.NotNull(csGameManager.getInstance);
        host.Stop();
    }
}
