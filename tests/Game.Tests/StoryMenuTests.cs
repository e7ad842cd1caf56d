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
        StoryChoiceTests.Play(host, "tap csStoryMenuMoney.OnOpenClose", "tap csStoryMenuMoney.OnSetting");
        csStoryOptionMenu menu = Object.FindObjectOfType<csStoryOptionMenu>();
        UIToggle auto = menu.GetComponentsInChildren<UIToggle>().First(t => t.name == "toggleAuto");
        Assert.False(auto.value);
        host.Run("click toggleAuto");
        host.Run("tap csStoryOptionMenu.OnChanged");
        Assert.True(C.GM().GameInfo.AutoPlay && Object.FindObjectOfType<csStory>().BoolAutoPlayOn);
        StoryChoiceTests.Play(host, "tap csStoryOptionMenu.OnClose", "tap csStoryMenuMoney.OnOpenClose", "tap csStoryMenuMoney.OnCharInfo");
        Assert.Contains("labelSuspects: 再捜査できる回数 残り1回\\nメイド\\n執事", host.Run("show"));
        host.Run("tap csStoryDetectReinvestigation.OnClose");
        host.Run("tap csStoryMenuThief.OnMap");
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
        StoryChoiceTests.Play(host, "click btnSelects1", "", "tap csStoryMenuMoney.OnOpenClose", "tap csStoryMenuMoney.OnHistory");
        string history = host.Run("show").Split('\n').First(l => l.Contains("labelHistory"));
        Assert.Contains("> 廊下を調べる\\n\\n廊下の窓が開いている。", history);
        Assert.DoesNotContain("書斎の扉", history);
        host.Stop();
    }

    // Help opens and leaves; a question row shows its title and reports its index.
    [Fact]
    public void HelpOpensAndLeavesAndAQuestionRowReportsItsIndex()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        host.Run("tap csGameManager.MoveScene HELP");
        host.Run("wait 3");
        Assert.StartsWith("scene: Help", host.Run("show"));
        csHelpQuestionItem item = csHelpQuestionItem.GetItem(C.MAINROOT(), 2, "HPとは？");
        int selected = -1;
        item.evSelectedItem += i => selected = i;
        host.Run("tap csHelpQuestionItem.OnSelectItem");
        Assert.Equal(2, selected);
        Assert.Contains("HelpQuestionItem(Clone)/titleLabel: HPとは？", host.Run("show"));
        host.Run("tap csGameManager.MovePrevScene");
        host.Run("wait 3");
        Assert.DoesNotContain("scene: Help", host.Run("show"));
        host.Stop();
    }
}
