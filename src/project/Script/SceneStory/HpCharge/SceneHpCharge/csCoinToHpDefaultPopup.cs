/*
 * Lets the player spend coins to restore the same amount of HP, one coin per HP point. Awake sets
 * the count from the coin balance, capped at 5. Start fills the count label and two message
 * labels. A coin picker can change the count and rebuild the before-and-after text. OnChange
 * passes the count to the base class's sendChargeHp, and the base class handles the server reply.
 */
using UnityEngine;
using System;

public class csCoinToHpDefaultPopup : csHpChargePopupBase
{

    [SerializeField]
    private UILabel _labelNumber;

    [SerializeField]
    private UILabel _labelMessage;

    [SerializeField]
    private UILabel _labelMessage02;

    /// <summary>
    /// Number of coins to spend, and the HP to gain, in the request that OnChange sends.
    /// </summary>
    private int _chargeCnt = 1;

    protected override void Awake()
    {
        base.Awake();

        // Starts from the coin balance capped at 5. For example, 12 coins give 5, 3 coins give 3,
        // and 0 coins give 0.
        _chargeCnt = GM.GameInfo.StatusInfo.Coin;
        if (_chargeCnt > 5)
        {
            _chargeCnt = 5;
        }
    }

    protected override void Start()
    {
        base.Start();

        _labelNumber.text = _chargeCnt.ToString();

        //「恋人に1頼みますか?」
        _labelMessage.text = csGameManager.GetString("CM000064").Replace("@d", _requiredHp.ToString());

        //「恋人1を使い\nHP1回復しますか?」
        string message = csGameManager.GetString("HP000004");
        int curCoin = GM.GameInfo.StatusInfo.Coin;
        int afterCoin = curCoin - _chargeCnt;
        int curHp = GM.GameInfo.StatusInfo.HP;
        // One coin restores one HP. With 12 coins, 1 HP and a count of 5, the text reads 12 to 7
        // coins and 1 to 6 HP.
        int afterHp = curHp + _chargeCnt;
        message = message.Replace("@d1", curCoin.ToString());
        message = message.Replace("@d2", afterCoin.ToString());
        message = message.Replace("@d3", curHp.ToString());
        message = message.Replace("@d4", afterHp.ToString());
        _labelMessage02.text = message;
    }

    public void OnChange()
    {
        sendChargeHp(_chargeCnt);
    }

    public void OnShowPicker()
    {
        csSelectCoinPopup popup = csSelectCoinPopup.createInstanceFromPrefab();
        // The handler repeats the text build from Start, so the message follows the newly picked
        // count.
        popup.evSelected += (int coin) =>
        {
            _chargeCnt = coin;
            _labelNumber.text = _chargeCnt.ToString();

            //「恋人1を使い\nHP1回復しますか?」
            string message = csGameManager.GetString("HP000004");
            int curCoin = GM.GameInfo.StatusInfo.Coin;
            int afterCoin = curCoin - _chargeCnt;
            int curHp = GM.GameInfo.StatusInfo.HP;
            int afterHp = curHp + _chargeCnt;
            message = message.Replace("@d1", curCoin.ToString());
            message = message.Replace("@d2", afterCoin.ToString());
            message = message.Replace("@d3", curHp.ToString());
            message = message.Replace("@d4", afterHp.ToString());
            _labelMessage02.text = message;
        };
    }
}
