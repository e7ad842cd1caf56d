/*
 * Fills a fixed set of existing speech items with one character's speeches and runs a two-tap
 * choice. The first tap selects an item and clears the rest; tapping the selected item again
 * raises evSpeechItemCommitDoubt with its speech. Each item's hint shows its Judgement text in an
 * OK popup. addItem instantiates an item into the grid and wires the same handlers.
 * GetSelectedItem searches the items collected in _listItems.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryResultSpeechesSubList : MonoBehaviour
{

    [SerializeField]
    private UIGrid _grid;

    [SerializeField]
    private UIScrollView _scrollView;

    [SerializeField]
    private GameObject _emptyObjectBottom;

    /// <summary>
    /// あらかじめ存在しているオブジェクト
    /// </summary>
    [SerializeField]
    private csStoryResultSpeechesSubListItem[] _speechItems;

    /// <summary>
    /// すべての項目を持つ
    /// </summary>
    private List<csStoryResultSpeechesSubListItem> _listItems = new List<csStoryResultSpeechesSubListItem>();

    /// <summary>
    /// 証言を突きつけたときのイベント
    /// </summary>
    public event SpeechItemCommitDoubt evSpeechItemCommitDoubt;
    public delegate void SpeechItemCommitDoubt(csStoryResultSpeechInfo speechInfo);

    void OnDestroy()
    {
        // Drops every subscriber when the object is destroyed.
        evSpeechItemCommitDoubt = null;
    }
    
    public void init(List<csStoryResultSpeechInfo> speechList, int charNo)
    {
        // i counts only matches, so matches fill _speechItems from slot 0 in order. For speeches
        // of characters 1, 2, 1 with charNo 1, slots 0 and 1 are filled, so _speechItems needs at
        // least as many entries as matches.
        int i = 0;
        foreach (csStoryResultSpeechInfo info in speechList)
        {
            if (charNo == info.CharNo)
            {
                csStoryResultSpeechesSubListItem target = _speechItems[i];
                target.init(info);
                _listItems.Add(target);
                target.evSelectSpeechItem += (csStoryResultSpeechesSubListItem item) =>
                {
                    if (item.IsSelect)
                    {
                        if (evSpeechItemCommitDoubt != null)
                        {
                            evSpeechItemCommitDoubt(item.SpeechInfo);
                        }
                    }
                    else
                    {
                        // Deselection covers all of _speechItems, including slots that were never
                        // filled.
                        foreach (csStoryResultSpeechesSubListItem parts in _speechItems)
                        {
                            parts.SetSelect(parts == item);
                        }
                    }
                };

                // The hint shows the speech's Judgement with an OK button and does nothing on
                // close.
                target.evHintSpeechItem += (csStoryResultSpeechesSubListItem item) =>
                {
                    //メッセージウインドウに出力する
                    csPopup.showPopupOK(string.Empty, "hint", item.SpeechInfo.Judgement, (string key) =>
                    {
                    }, null);
                };
                i++;
            }
        }
    }

    private void addItem(csStoryResultSpeechInfo info)
    {
        // Unlike init, which reuses existing items, this loads a new item from a resource path
        // under gameObject and adds it to the grid.
        string prefabName = "Project/Detect/Prefabs/StoryResult/StoryResultSpeechesSubListItem";
        GameObject objClone = csAssistFunc.LoadResObj(gameObject, prefabName);
        csStoryResultSpeechesSubListItem item = objClone.GetComponent<csStoryResultSpeechesSubListItem>();
        item.init(info);
        item.evSelectSpeechItem += (csStoryResultSpeechesSubListItem speechItem) =>
        {
            if (speechItem.IsSelect)
            {
                if (evSpeechItemCommitDoubt != null)
                {
                    evSpeechItemCommitDoubt(speechItem.SpeechInfo);
                }
            }
            else
            {
                // Here deselection walks _listItems, the items this list has initialised.
                foreach (csStoryResultSpeechesSubListItem parts in _listItems)
                {
                    parts.SetSelect(parts == speechItem);
                }
            }
        };

        item.evHintSpeechItem += (csStoryResultSpeechesSubListItem speechItem) =>
        {
            //メッセージウインドウに出力する
            csPopup.showPopupOK(string.Empty, "hint", speechItem.SpeechInfo.Judgement, (string key) =>
            {
            }, null);
        };

        _grid.AddChild(item.gameObject.transform, false);

        _listItems.Add(item);
    }

    /// <summary>
    /// 選択されたアイテムを返す
    /// </summary>
    /// <returns>選択したもの</returns>
    public csStoryResultSpeechesSubListItem GetSelectedItem()
    {
        // Returns the first selected item, or null when none is selected.
        return _listItems.Find(x => x.IsSelect);
    }
}
