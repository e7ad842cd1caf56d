/*
 * Checks the story loading scene. Scenes are entered through GameHandlerTheif.moveNextStory, and
 * each test checks the page column of the loaded rows, the HP spent per scene and the downloaded
 * images. Other tests cover a scene with no rows, which falls back to the top page, and the sample
 * story test mode. The last test covers how csLoadStoryManager splits image keys into a name and a
 * position.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadStoryTests
{
    /// <summary>
    /// Reads the rows of the scene's csStory, so it is only usable once the Story scene has loaded.
    /// </summary>
    private static List<SceneData> Rows()
    {
        return Object.FindObjectOfType<csStory>().ListStoryData;
    }

    [Fact]
    public void EachSceneLoadsWithItsImagesSpendsItsHpAndMovesToTheStoryScene()
    {
        string data = LoginTests.NewDataFolder();
        GameHost host = LoginTests.Start(data);
        // Each scene ID maps to its rows' page values joined with commas, where an empty entry is
        // a row with no page.
        var stories = new Dictionary<string, string>
        {
            { "01_01_01_01_01", ",,,Q" },
            { "01_01_02", ",,,,,S,,J,,Q" },
            { "01_01_02_02_01", ",,OS,,J,,,Q" },
            { "01_01_03_01_01", ",,S,,J,,Q" },
            { "01_01_02_03_01", ",D,N,SD,,J,,,,Q" },
        };
        // The new user starts with 5 HP and each scene spends 1, so the pre-decrement expects 4,
        // 3, 2, 1 and then 0.
        int hp = 5;
        foreach (var story in stories)
        {
            host.Run("tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY " + story.Key + " 1");
            host.Run("wait 1");
            Assert.Contains("labelProcessName: ストーリーの準備ができました", host.Run("show"));
            host.Run("wait 2");
            Assert.StartsWith("scene: Story", host.Run("show"));
            Assert.Equal(story.Value, string.Join(",", Rows().Select(r => r.page)));
            Assert.Equal(--hp, csGameManager.getInstance.GameInfo.StatusInfo.HP);
        }
        // The last scene entered becomes the client's current scene, and its detective data is
        // read below.
        Assert.Equal("01_01_02_03_01", csGameManager.getInstance.GameInfo.CurrentStoryInfo.SceMasterId);
        csStoryDatasDetect datas = Object.FindObjectOfType<csStory>().GetStoryDatas<csStoryDatasDetect>();
        Assert.Equal(new[] { "sus_3", "sus_4" }, datas.ListSuspectData.Select(d => d.Link));
        // Each entry is the suspect ID, the limit and the decision link, so "1:2:sus_3" is suspect
        // 1 with limit 2 linking to sus_3.
        Assert.Equal(new[] { "1:2:sus_3", "2:2:sus_4" }, datas.ListSuspectMasterData.Select(d => d.SuspectId + ":" + d.Limit + ":" + d.LinkDicision));
        Assert.Equal(new[] { "美咲を疑う", "執事を疑う" }, datas.getSelectList().Select(d => d.text));
        // Once HP has been spent, the next recovery time is no longer the "0" string.
        Assert.NotEqual("0", csGameManager.getInstance.GameInfo.StatusInfo.NextHPRecoveryDateTime);
        // The scenes' images are downloaded into the data folder's Documents/IMG.
        Assert.True(File.Exists(Path.Combine(data, "Documents", "IMG", "chara04_01.png")));
        host.Stop();
    }

    [Fact]
    public void ASceneWithNoRowsShowsNoDataAndGoesBack()
    {
        string data = LoginTests.NewDataFolder();
        GameHost host = LoginTests.Start(data);
        // Entered without its swap data the scene loads nothing and breaks nothing.
        host.Run("tap csGameManager.MoveScene LOAD_STORY");
        host.Run("wait 2");
        Assert.StartsWith("scene: LoadStory", host.Run("show"));
        Assert.Empty(Player.Exceptions);

        // This scene has no rows, so loading stops at a NO DATA popup whose OK leads back to the
        // top page.
        host.Run("tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY 01_01_09_01_01 1");
        host.Run("wait 3");
        string screen = host.Run("show");
        Assert.StartsWith("scene: LoadStory", screen);
        Assert.Contains("lbMessage: NO DATA", screen);
        host.Run("tap csPopup.OnOk");
        host.Run("wait 2");
        Assert.StartsWith("scene: Toppage", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        // The server's saved state still holds the user's first scene, so the failed load moved
        // nothing.
        Assert.Contains("\"SceMasterId\":\"01_01_01_01_01\"", File.ReadAllText(Path.Combine(data, "server.json")));
        host.Stop();
    }

    [Fact]
    public void TheSampleStoryTestModeLoadsTheTestScenario()
    {
        string data = LoginTests.NewDataFolder();
        // The first start creates the user and its data. The flag is set only for the second start
        // and is reset before the asserts, so later tests start without it.
        LoginTests.Start(data).Stop();
        C.IsSampleStoryTestMode = true;
        GameHost host = LoginTests.Start(data);
        C.IsSampleStoryTestMode = false;
        Assert.StartsWith("scene: Story", host.Run("show"));
        Assert.Equal("探偵の台詞のテストです。", Rows()[1].content);
        // Loading the test scenario leaves HP at the new user's 5.
        Assert.Equal(5, csGameManager.getInstance.GameInfo.StatusInfo.HP);
        host.Stop();
    }

    // Image keys: "name", "name:..:pos", "I:name:..:pos", 5 or 6 parts with the position second to last; a position
    // column "pos(k=v,...)" counts as its key.
    [Fact]
    public void ImageKeysGiveTheirNameAndPositionAndTheUsedPositions()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        // "bg01:up" has two parts, so its position is the last one; "I:chara02_01:a:b:right" and
        // "chara03_01:a:b:center:1" take the name after any "I" and the part second to last.
        string[] keys = { "chara01_01", "bg01:up", "I:chara02_01:a:b:right", "chara03_01:a:b:center:1", "NONE" };
        string[] positions = { "left(x=10)", "", "", "", "" };
        SceneData.SpriteData[] sprites = new SceneData.SpriteData[5];
        // The last argument is the number of entries to read from keys and positions.
        csLoadStoryManager.setSceneDataImg(keys, positions, ref sprites, 5);
        Assert.Equal(new[] { "chara01_01", "bg01", "chara02_01", "chara03_01", "NONE" }, sprites.Select(s => s.imgKey));
        Assert.Equal(new[] { "left(x=10)", "up", "right", "center", "" }, sprites.Select(s => s.position));
        Assert.Equal("chara01/chara01_eye", sprites[0].Fullname);
        List<string> used = new List<string>();
        csLoadStoryManager.checkUsedPosition(keys, positions, used);
        // Each position is listed once, with "left(x=10)" reduced to "left", and the key "NONE",
        // which has no position, adds nothing.
        Assert.Equal(new[] { "left", "up", "right", "center" }, used);
        host.Stop();
    }
}
