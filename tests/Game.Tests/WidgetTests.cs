/*
 * These tests cover small UI pieces: the header's coin count-up, the two-sprite number, how long
 * the tap effect lasts, and the reinvestigation result's page dots. Most of them start a login
 * host. The number test builds its object by hand and wires it through Player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WidgetTests
{
    [Fact]
    public void TheHeaderCountsUpToTheCoins()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        Application.LoadLevel("StoryMap");
        host.Run("wait 1");
        csGameInfo info = csGameManager.getInstance.GameInfo;
        info.StatusInfo.Coin += 100;
        host.Run("wait 0.25");
        int shown = int.Parse(Object.FindObjectOfType<csGemLabelCount>().GetComponentInChildren<UILabel>().text);
        // A quarter second after 100 coins are added, the label must be strictly between the old
        // and new totals. The old total is Coin-100, so the range Coin-99 to Coin-1 excludes both
        // ends.
        Assert.InRange(shown, info.StatusInfo.Coin - 99, info.StatusInfo.Coin - 1);
        host.Run("wait 0.5");
        // After a further half second the count-up has reached the full total.
        Assert.Contains("GemLabelCount/countupEffect: " + info.StatusInfo.Coin, host.Run("show"));
        host.Stop();
    }

    [Fact]
    public void ANumberIsDrawnWithOneSpriteOrTwo()
    {
        GameObject go = new GameObject("Number");
        csNumber number = go.AddComponent<csNumber>();
        Player.Wire(go);
        // strDefault is the sprite name prefix, and each digit is appended in two-digit form, so 7
        // becomes "num_07".
        typeof(csNumber).GetField("strDefault", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(number, "num_");
        UISprite[] sprites = go.GetComponentsInChildren<UISprite>(true);
        number.Num = 7;
        // For a one-digit number the first sprite is hidden and only the second shows the digit.
        Assert.Equal(new[] { false, true }, sprites.Select(s => s.gameObject.activeSelf));
        Assert.Equal("num_07", sprites[1].spriteName);
        number.Num = 42;
        // 42 fills both sprites, the tens digit first: "num_04" then "num_02".
        Assert.Equal(new[] { "num_04", "num_02" }, sprites.Select(s => s.spriteName));
    }

    [Fact]
    public void AClickShowsATapEffectForHalfASecond()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("click buttonMoveDevice");
        host.Run("wait 0.1");
        Assert.Contains("effect MainRoot/TouchEffect(Clone)", host.Run("show"));
        host.Run("wait 0.5");
        // By 0.6 seconds after the click the effect is gone.
        Assert.DoesNotContain("effect", host.Run("show"));
        host.Stop();
    }

    // The reinvestigation page's dots: none before a card is centred (Prev at the first card does nothing), one per card, the centred one larger.
    [Fact]
    public void TheReinvestigationCardsHavePageDots()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        csStoryResultSwapData data = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
        data.DetectData.setReinvestigationStageId("01_01_02");
        // The page is loaded straight from resources and initialised with the data for stage
        // 01_01_02, without a scene move.
        csAssistFunc.LoadTargetProjectPrefab<csStoryResultBase>(C.MAINROOT(), "StoryResult", "StoryResultDetectReinvestigation").Init(data);
        foreach (string step in new[] { "wait 1", "tap csStoryResultDetectReinvestigation.OnBtnPrev", "wait 0.1" }) host.Run(step);
        Assert.DoesNotContain("dot ", host.Run("show"));
        foreach (string step in new[] { "tap csStoryResultDetectReinvestigation.OnBtnNext", "wait 0.1", "tap csStoryResultDetectReinvestigation.OnBtnPrev", "wait 0.1" }) host.Run(step);
        // Each dot line ends with its scale; after Next then Prev the first card is centred at 1.2
        // and the second stays at 1.
        Assert.Equal(new[] { "1.2", "1" }, host.Run("show").Split('\n').Where(l => l.StartsWith("dot ")).Select(l => l.Substring(l.LastIndexOf(' ') + 1)));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }
}
