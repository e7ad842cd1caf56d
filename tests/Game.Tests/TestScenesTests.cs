/*
 * These tests cover the debug scenes and components. Each is reached either by moving the game
 * manager to a test scene state, as Scene does after a fresh login, or by adding the component
 * directly. Get reads their private fields through reflection. The checks are a table re-read from
 * the server and its error popup, a portrait and the doubt animations, scene loads from LoadStory,
 * the mock home and a replay in mock mode, and an image download that is stopped by disabling.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TestScenesTests
{
    private static GameHost Scene(string state)
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csGameManager.MoveScene " + state);
        host.Run("wait 2");
        return host;
    }

    private static T Get<T>(object owner, string field)
    {
        // A misspelt field name makes GetField return null and the call throws
        // NullReferenceException; a wrong T throws InvalidCastException.
        return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    [Fact]
    public void TheDataUpdateRereadsATableFromTheServerAndAnUnknownTableShowsTheServersError()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        csGameManager gm = csGameManager.getInstance;
        // Clearing the dictionary first proves the update fills it again from the server.
        gm.StrMgr.CategoryPopup.Dic = null;
        bool finished = false;
        csTestDataUpdate update = gm.gameObject.AddComponent<csTestDataUpdate>();
        update.InitSetOtherScene();
        // The callback is set before any wait, so it is in place by the time the update finishes
        // during the one-second wait.
        update.evFinishedUpdate = () => finished = true;
        host.Run("wait 1");
        Assert.True(finished);
        Assert.Equal("https://store.example/android/detectsec", gm.StrMgr.CategoryPopup.Dic["1"]["link"]);

        // A second update component gets an unknown table name added to its private list right
        // after it is created; the server's error text then shows in a popup.
        Get<List<string>>(gm.gameObject.AddComponent<csTestDataUpdate>(), "_updateList").Add("t_nosuch");
        host.Run("wait 1");
        Assert.Contains("lbMessage: No such table: t_nosuch", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void Depth2DrawsAPortraitAndStartsTheDoubtPhase()
    {
        GameHost host = Scene("TEST_DEPTH2");
        // The set1 command gives no output of its own; its effect is checked on the first talk
        // character's rear texture.
        Assert.Equal("", host.Run("tap csTestDepth2.OnGUI set1"));
        csTalkChar talk = Get<csTalkChar[]>(Object.FindObjectOfType<csTestDepth2>(), "_talkChar")[0];
        Assert.Equal("barista_01_01", talk.TexRear.mainTexture.name);
        host.Run("tap csTestDepth2.OnGUI set3");
        Assert.NotNull(Object.FindObjectOfType<csDoubtAnimation>());
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void TheDoubtAnimationSceneSetsItsAssetAndPlaysTrueAndFalse()
    {
        GameHost host = Scene("TEST_DOUBT_ANIMATION");
        csTalkChar talk = Get<csTalkChar>(Object.FindObjectOfType<csTestDoubtAnimation>(), "_talkChar");
        Assert.Equal(121, talk.AniSpriteM.GetComponent<UIUnityRenderer>().depth);
        host.Run("tap csTestDoubtAnimation.OnGUI DOUBT T");
        host.Run("tap csTestDoubtAnimation.OnGUI DOUBT F");
        // The names are sorted because the order that FindObjectsOfType returns is not relied on.
        Assert.Equal(new[] { "DoubtFalse(Clone)", "DoubtTrue(Clone)" }, Object.FindObjectsOfType<csDoubtAnimation>().Select(d => d.name).OrderBy(n => n));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void TheOtherTestScenesAndTheMockHomeLoad()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        // The data update scene re-reads the master tables, then goes to Login; the blur story scenes come from LoadStory
        // with the test story.
        host.Run("tap csGameManager.MoveScene TEST_DATAUPDATE");
        host.Run("wait 10");
        Assert.StartsWith("scene: Login", host.Run("show"));
        foreach (string blur in new[] { "BlurStory testStoryBlur", "BlurStory2 testStoryBlur2" })
        {
            // Each entry pairs a scene state with the scene expected to load; moveNextStory is
            // given TOPPAGE, that state and two zeros.
            host.Run("tap GameHandlerTheif.moveNextStory TOPPAGE " + blur.Split(' ')[0] + " 0 0");
            host.Run("wait 5");
            Assert.StartsWith("scene: " + blur.Split(' ')[1], host.Run("show"));
        }
        host.Run("wait 2");
        // With mock mode on, going home lands on MockToppage instead of the normal top page.
        csGameManager.getInstance.bMockMode = true;
        host.Run("tap csGameManager.MoveSceneHome");
        host.Run("wait 2");
        Assert.Contains("page csTopDetectTopPage MainRoot/TopDetectTopPage", host.Run("show"));
        Assert.StartsWith("scene: MockToppage", host.Run("show"));
        // In mock mode a result page's replay loads the last test story again.
        csGameManager.getInstance.GameInfo._debugLastPlayIdx = "0";
        // The result page is loaded straight from resources, and OnReplay is called without Init
        // or any swap data.
        csAssistFunc.LoadResObj(C.MAINROOT(), "Project/Detect/Prefabs/StoryResult/StoryResultPage").GetComponent<csStoryResultPage>().OnReplay();
        host.Run("wait 5");
        Assert.StartsWith("scene: Story", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void TheTestImageItemDownloadsItsImageAndStopsWhenDisabled()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csAssistFunc.LoadResObj Prefabs/Test/TestDownloadImageItem");
        host.Run("wait 1");
        csTestDownloadImageItem item = Object.FindObjectOfType<csTestDownloadImageItem>();
        Assert.NotNull(Get<UITexture>(item, "_tex").mainTexture);
        Assert.True(File.Exists(ResourcesLoadFromLocal.pathForDocumentsFile(Get<string>(item, "_filename"))));
        // The final disable must leave no download counted, even though the enable in between may
        // have started one again.
        item.gameObject.SetActive(false);
        item.gameObject.SetActive(true);
        item.gameObject.SetActive(false);
        Assert.False(GameObject.FindGameObjectWithTag("ImageDownloader").GetComponent<csDownloadManager>().checkHaveDownloadCount());
        host.Stop();
    }
}
