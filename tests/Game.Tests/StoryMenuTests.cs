using System.Linq;
using UnityEngine;
using Xunit;

public class StoryMenuTests
{
    // Settings show the saved values and save a change into the story; character info shows the stage's suspects;
    // the thief menu's map leaves for home.
    [Fact]
    public void TheMenuEntriesOpenTheirPagesAndTheMapLeaves()
    {
        GameHost host = StoryChoiceTests.Scene("01_01_02_01_01");
        // Play waits 3 s after each step, which gives the menu time to open.
        StoryChoiceTests.Play(host, "tap csStoryMenuMoney.OnOpenClose", "tap csStoryMenuMoney.OnSetting");
        csStoryOptionMenu menu = Object.FindObjectOfType<csStoryOptionMenu>();
        UIToggle auto = menu.GetComponentsInChildren<UIToggle>().First(t => t.name == "toggleAuto");
        Assert.False(auto.value);
        // The click only flips the toggle; OnChanged saves it to both GameInfo and the running
        // story.
        host.Run("click toggleAuto");
        host.Run("tap csStoryOptionMenu.OnChanged");
        Assert.True(C.GM().GameInfo.AutoPlay && Object.FindObjectOfType<csStory>().BoolAutoPlayOn);
        StoryChoiceTests.Play(host, "tap csStoryOptionMenu.OnClose", "tap csStoryMenuMoney.OnOpenClose", "tap csStoryMenuMoney.OnCharInfo");
        // Show prints a label's line breaks as a literal \n, which keeps each label on one line.
        Assert.Contains("labelSuspects: 再捜査できる回数 残り1回\\nメイド\\n執事", host.Run("show"));
        host.Run("tap csStoryDetectReinvestigation.OnClose");
        host.Run("tap csStoryMenuThief.OnMap");
        // This gives 5 s to leave the story for the map.
        host.Run("wait 5");
        Assert.StartsWith("scene: StoryMap", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    // The backlog after the second choice holds that choice and its row, not the first one's.
    [Fact]
    public void TheBacklogFollowsTheChoiceTaken()
    {
        GameHost host = StoryChoiceTests.ToTheChoice();
        // After the hallway choice, one tap plays its row before the history opens.
        StoryChoiceTests.Play(host, "click btnSelects1", "", "tap csStoryMenuMoney.OnOpenClose", "tap csStoryMenuMoney.OnHistory");
        string history = host.Run("show").Split('\n').First(l => l.Contains("labelHistory"));
        Assert.Contains("> 廊下を調べる\\n\\n廊下の窓が開いている。", history);
        Assert.DoesNotContain("書斎の扉", history);
        host.Stop();
    }

    // Help from the story menu lists the server's questions; a tapped one shows its answer; back leaves.
    [Fact]
    public void HelpListsTheQuestionsAndATappedOneShowsItsAnswer()
    {
        GameHost host = StoryChoiceTests.Scene("01_01_02_01_01");
        StoryChoiceTests.Play(host, "tap csStoryMenuMoney.OnOpenClose", "tap csStoryMenuMoney.OnHelp");
        string shown = host.Run("show");
        Assert.StartsWith("scene: Help", shown);
        // Keeps the text after ": " of each titleLabel line, in screen order.
        Assert.Equal(new[] { "HPとは？", "コインの使い方は？", "しおりとは？" }, shown.Split('\n').Where(l => l.Contains("titleLabel")).Select(l => l.Split(": ")[1]));
        // "2" picks the second question item.
        host.Run("click HelpQuestionItem(Clone) 2");
        shown = host.Run("show");
        Assert.Contains("lbTitle: コインの使い方は？", shown);
        Assert.Contains("lbMessage: コインでHPの回復やアイテムを買えます。", shown);
        host.Run("tap csPopup.OnOk");
        // Back returns to the scene left before Help.
        host.Run("tap csGameManager.MovePrevScene");
        host.Run("wait 3");
        Assert.DoesNotContain("scene: Help", host.Run("show"));
        host.Stop();
    }
}
