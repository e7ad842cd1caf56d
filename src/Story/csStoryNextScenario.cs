/*
 * Shows the current story's NeedHPTicket, and commitView does nothing until Parent is set.
 */
using UnityEngine;


// ヘッダーの次のシナリオ: 次の場に要るHP.
public class csStoryNextScenario : csStoryUserStatusPartsBase
{
    [SerializeField] private UILabel _labelNeedHp;

    public void commitView()
    {
        if (null != Parent)
        {
            _labelNeedHp.text = Parent.GM.GameInfo.CurrentStoryInfo.NeedHPTicket.ToString();
        }
    }
}
