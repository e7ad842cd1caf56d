/*
 * Plays scene 1 of the detective stage to its end with a chosen starting HP and checks what
 * follows. Either the next scene loads in place and its HP is spent, or a charge popup appears
 * when HP is short. It also checks which result page the private next-scene handler picks from a
 * reply's next_type.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SceneEndTests
{
    // Scene 1 of the detective stage played to its end (hp: the user's HP before).
    private static GameHost ToSceneEnd(int hp)
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        UserState user = host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID);
        // HP is set on the server, with its time stamped now, before the scene starts.
        user.Hp = hp;
        user.HpTime = DateTime.Now;
        StoryChoiceTests.Play(StoryChoiceTests.Scene("01_01_02_01_01", host), "tap csStory.OnSwitchSkip", "tap csRegistNamePopup.OnOk", "tap csStory.OnSwitchSkip",
            "click btnSelects0", "tap csStory.OnSwitchSkip", "", "");
        return host;
    }

    [Fact]
    public void TheEndOfASceneLoadsTheNextSceneInPlaceAndSpendsItsHp()
    {
        GameHost host = ToSceneEnd(5);
        string screen = host.Run("show");
        Assert.StartsWith("scene: Story", screen);
        Assert.Contains("labelSceneSubTitle: 住人たちの証言", screen);
        // Starting at 5, the next scene leaves 3, so it costs 2 HP, and the server's scene moves
        // on to 01_01_02_02_01.
        Assert.Equal(3, csGameManager.getInstance.GameInfo.StatusInfo.HP);
        Assert.Equal("01_01_02_02_01", host.Server.GetUser(csGameManager.getInstance.GameInfo.UserInfo.UserID).SceMasterId);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void TooLittleHpForTheNextSceneOffersTheChargeAndItsCancelGoesHome()
    {
        // 1 HP is too little for the next scene, so the charge popup is what shows.
        GameHost host = ToSceneEnd(1);
        Assert.Contains("labelMessage: ストーリーを読むにはHPが1必要です。", host.Run("show"));
        host.Run("tap csCoinToHpDefaultPopup.OnClose");
        host.Run("wait 3");
        Assert.StartsWith("scene: StoryMap", host.Run("show"));
        host.Stop();
    }

    // "suspect" asks for the reinvestigation's HP, then goes to its result page; "liar" goes to the liars' page.
    [Fact]
    public void TheNextTypeChoosesTheReinvestigationOrTheLiars()
    {
        foreach (string type in new[] { "suspect", "liar" })
        {
            GameHost host = ToSceneEnd(5);
            csStory story = UnityEngine.Object.FindObjectOfType<csStory>();
            // The handler is private, so it is called by reflection with a made-up reply and the
            // stage id; if it is renamed, GetMethod returns null and the Invoke call throws.
            typeof(csStory).GetMethod("endSceneDetectNextScene", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(story, new object[] { new JSONObject("{\"res_data\":{\"next_type\":\"" + type + "\",\"consumed_suspect_hp\":2}}"), "01_01_02" });
            if (type == "suspect")
            {
                // RT000011 holds a @d placeholder, filled with consumed_suspect_hp, which is 2 in
                // the reply.
                Assert.Contains(csGameManager.GetString("RT000011").Replace("@d", "2"), host.Run("show"));
                host.Run("tap csPopup.OnYes");
            }
            host.Run("wait 3");
            string screen = host.Run("show");
            Assert.StartsWith("scene: StoryResult", screen);
            Assert.Equal(type == "suspect" ? csStoryResult.StoryResultType.DetectReinvestigation : csStoryResult.StoryResultType.DetectLiars,
                ((csStoryResultSwapData)csGameManager.getInstance.SwapData).ResultType);
            host.Stop();
        }
    }
}
