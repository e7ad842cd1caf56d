/*
 * Asks the server for the help list once on Start, and the reply handler turns it into grid items.
 * The reply handler stores each question and answer as a pair in _qaList and creates one item per
 * question in the same loop, so an item's index is also its list index. Tapping an item uses that
 * index to read the pair and show it in an OK popup.
 */
using UnityEngine;
using System.Collections.Generic;

// The Help scene: a csHelpQuestionItem under the grid for each question of HelpGetQuestionAndAnswerList
// (qa_list_cnt, qa_list[i].{question, answer}); a tapped one shows its answer.
public class csHelp : csSceneBase 
{
    [SerializeField] UIGrid _grid = null;
    List<string[]> _qaList = new List<string[]>();

    protected override void Start()
    {
        base.Start();
        GM.NetMgr.SendPacket(new string[0], csNetManager.Url_Type.HelpGetQuestionAndAnswerList, gameObject, receiveData);
    }

    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        JSONObject jso = new JSONObject(jsonStr);
        // A failed result check still returns true, but nothing is added, so the grid stays empty.
        if (!jsoUtil.jsoResultCheck(jso))
        {
            return true;
        }

        int cnt = jsoUtil.jsoIntRead(jso, "res_data", "qa_list_cnt");
        for (int i = 0; i < cnt; i++)
        {
            string question = jsoUtil.jsoStringRead(jso, "res_data", "qa_list", i, "question");
            _qaList.Add(new string[] { question, jsoUtil.jsoStringRead(jso, "res_data", "qa_list", i, "answer") });
            // Item index i equals the _qaList position, so OnSelectedItem(i) reads back this same
            // question and answer.
            csHelpQuestionItem.GetItem(_grid.gameObject, i, question).evSelectedItem += OnSelectedItem;
        }
        // Called once after every item exists, so the grid lays out the full list in one pass.
        _grid.Reposition();
        return true;
    }

    private void OnSelectedItem(int index)
    {
        csPopup.showPopupOK(string.Empty, _qaList[index][0], _qaList[index][1], null);
    }
}
