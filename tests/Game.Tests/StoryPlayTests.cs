using System.Linq;
using UnityEngine;
using Xunit;

public class StoryPlayTests
{
    // The speaker's name and the balloon's text on the screen.
    private static string Said(GameHost host)
    {
        string[] lines = host.Run("show").Split('\n');
        // Takes the first label under draw whose path holds "/" + name, or "" when there is none.
        System.Func<string, string> text = name => lines.Where(l => l.StartsWith("label MainRoot/Story/draw/") && l.Contains("/" + name))
            .Select(l => l.Substring(l.IndexOf(": ") + 2)).FirstOrDefault() ?? "";
        return text("labelName") + ": " + text("labelMessage").Replace("[000000]", "");
    }

    private static string Next(GameHost host)
    {
        host.Run("tap csStory.OnUpdateToStory");
        host.Run("wait 3");
        return Said(host);
    }

    // A new user's first play (auto play off): its money story's first row.
    internal static GameHost FirstStory()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csGameManager.SaveStorySettingData True False False");
        // Runs in order: start, close the login bonus and the popup, accept the terms, then 5 s to
        // load the first story.
        foreach (string step in new[] { "tap csTopProjectTopPage.OnTapToStart", "wait 2", "tap csLoginBonusPopup.OnBack", "wait 1", "tap csPopup.OnBack",
            "wait 1", "click toggleCheck", "tap csCheckTermPopup.OnToggleCheck", "tap csCheckTermPopup.OnOK", "wait 5" })
            host.Run(step);
        return host;
    }

    [Fact]
    public void TheFirstPlaysMoneyStoryPlaysRowByRowToItsQRow()
    {
        GameHost host = FirstStory();
        // The first row is narration, so no name comes before ": ".
        Assert.Equal(": 月末。事務所の金庫が空になっていた。", Said(host));
        Assert.Equal("社長: 百万円が消えた！見つけてくれたら報酬は弾むぞ。", Next(host));
        Assert.Equal("あなた: 必ず見つけてみせます！", Next(host));
        Assert.Equal(": こうして、お金をめぐる調査が始まった。", Next(host));
        Assert.Equal(csStory.PageType.QUIT, Object.FindObjectOfType<csStory>().Row.Page);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // A tap while the text types completes it and stays on the row; a picture stands at its t_scene_position (or the
    // x/y its position column gives), a row's priority "front:target" puts front before target, an image key NONE hides
    // the picture.
    [Fact]
    public void AFirstTapCompletesTheTextAndPicturesFollowPositionPriorityAndNone()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csGameManager.SaveStorySettingData True False False");
        host.Run("tap GameHandlerTheif.moveNextStory TOPPAGE MAINSTORY 01_01_02 1");
        host.Run("wait 5");
        host.Run("tap csStory.OnUpdateToStory");
        // The tap comes 0.5 s in, while the text is still typing.
        host.Run("wait 0.5");
        string typing = Said(host);
        host.Run("tap csStory.OnUpdateToStory");
        Assert.Equal("探偵: 私が探偵の神崎だ。ご依頼の件で伺いました。", Said(host));
        // The completed text must extend what had typed so far.
        Assert.True(typing.Length < Said(host).Length && Said(host).StartsWith(typing));
        host.Run("wait 1");

        csStory story = Object.FindObjectOfType<csStory>();
        csTalkChar[] chars = story.Draw.TalkChars;
        Assert.Equal("洋館の主人: 助けてくれ！書斎の金庫が破られたんだ！", Next(host));
        Assert.Equal(180f, chars[1].transform.localPosition.x);
        SceneData row = new SceneData();
        // A hand-built row: its priority "BG_1:IMG_2" is the "front:target" form.
        row.setData(20, "", "", "", "", "……", "", "", "", "", false, 0, 0, 0, 10, "", 0, "", 0, "BG_1:IMG_2", "", "", "", "");
        row.img[0] = new SceneData.SpriteData();
        row.img[0].Init("NONE", "");
        row.img[2] = new SceneData.SpriteData();
        row.img[2].Init("chara03_01", "left(x=-250)");
        // Inserting at CurrentIndex makes this row the next one a tap plays.
        story.ListStoryData.Insert(story.Row.CurrentIndex, row);
        Assert.Equal(": ……", Next(host));
        Assert.True(chars[0].IsHide && !chars[0].TexRear.gameObject.activeSelf);
        // Picture 1, which the row leaves alone, stays shown.
        Assert.True(!chars[1].IsHide && chars[1].TexRear.gameObject.activeSelf);
        Assert.Equal(-250f, chars[2].transform.localPosition.x);
        csStoryBGImg bg = Object.FindObjectsOfType<csStoryBGImg>().Single(b => b.DBColumnName == "BG_1");
        // The check reads IMG_2 as chars[1]: BG_1 must be drawn in front of it.
        Assert.True(bg.getDepth() > chars[1].getDepth());
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // The camera: a replay of a row's camera work on a speaker goes to the same place; a rotation goes on from the
    // camera's angle; a new move stops a pending delayed end, which would snap the camera to the move's end.
    [Fact]
    public void TheCameraReplaysRotatesAndMovesFromWhereItIs()
    {
        GameHost host = StoryChoiceTests.Scene("01_01_02_02_01");
        csStoryCameraWork cam = Object.FindObjectOfType<csStory>().CameraWork;
        Transform t = cam.ContentCamera.transform;
        // Two taps reach the row that zooms on the speaker.
        Assert.Equal("では昨夜、書斎の鍵を持っていたのは？", StoryChoiceTests.Play(host, "", ""));
        Vector3 zoomed = t.localPosition;
        cam.CameraWorkReplay();
        host.Run("wait 1");
        Assert.Equal(zoomed, t.localPosition);

        // Starts at 30 degrees; a rotation from 0 would read about 6 degrees at 0.1 s, not 30 to
        // 40.
        csAssistFunc.RotationformSetZ(t, 30f);
        cam.RotateToZ(60f, 1f, 0f, iTween.EaseType.linear, iTween.LoopType.none);
        host.Run("wait 0.1");
        Assert.InRange(t.localEulerAngles.z, 30f, 40f);

        cam.MoveToPosition(new Vector3(0, 0, -100), 0f, 1f, iTween.EaseType.linear, iTween.LoopType.none);
        // The second move must cancel the first one's pending end; at 1.2 s it is still running
        // and short of its x of 100.
        cam.MoveToPosition(new Vector3(100, 0, 0), 2f, 0f, iTween.EaseType.linear, iTween.LoopType.none);
        host.Run("wait 1.2");
        Assert.True(cam.IsAnimating && t.localPosition.x < 90f);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // A character hidden before its eyes start (a second after its picture is drawn) keeps them still.
    [Fact]
    public void ACharacterHiddenBeforeItsEyesStartKeepsThemStill()
    {
        GameHost host = StoryChoiceTests.Scene("01_01_02_02_01");
        csStory story = Object.FindObjectOfType<csStory>();
        foreach (string[] pic in new[] { new[] { "NONE", "……" }, new[] { "chara01_02", "えっ？" } })
        {
            SceneData row = new SceneData();
            row.setData(20, "", "", "", "", pic[1], "", "", "", "", false, 0, 0, 0, 10, "", 0, "", 0, "", "", "", "", "");
            row.img[0] = new SceneData.SpriteData();
            row.img[0].Init(pic[0], "left");
            // Each row goes in at CurrentIndex, so the second one ("えっ？", with the picture) plays
            // before the NONE row that hides it.
            story.ListStoryData.Insert(story.Row.CurrentIndex, row);
        }
        csTalkChar ch = story.Draw.TalkChars[0];
        foreach (string text in new[] { "えっ？", "……" })
            for (int i = 0; i < 30 && ProgressTests.Text(host) != text; i++)
            {
                host.Run("tap csStory.OnUpdateToStory");
                host.Run("wait 0.1");
            }
        Assert.True(ch.IsHide);
        // 1.5 s runs past the time the eyes would have started.
        host.Run("wait 1.5");
        Assert.False(ch.AniSpriteE.IsPlaying());
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }
}
