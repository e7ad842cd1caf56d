/*
 * Same flow as the shop variant: a capped count, a coin picker, and a yes/no confirmation built
 * from current coins and HP before the charge is sent.
 */
using UnityEngine;
using System;

public class csCoinToHpOnStoryAutoPopup : csHpChargePopupBase {
	
	[SerializeField]
	private UILabel _labelNumber;
	
	private int _chargeCnt = 1;
	protected override void Awake (){
		
		base.Awake ();

		// The count is capped at 5; a balance of 0 leaves it at 0.
		_chargeCnt = GM.GameInfo.StatusInfo.Coin;
		if (_chargeCnt > 5)
		{
			_chargeCnt = 5;
		}
	}
	
	protected override void Start (){
		
		base.Start ();
		_labelNumber.text = _chargeCnt.ToString();
	}
	
	public void OnChange(){
		int curCoin = GM.GameInfo.StatusInfo.Coin;
		int afterCoin = curCoin - _chargeCnt;
		int curHp = GM.GameInfo.StatusInfo.HP;
		int afterHp = curHp + _chargeCnt;
		
		string str = csGameManager.GetString("HP000004");
		//"恋人1を使い\nHP1回復しますか?"
		str = str.Replace("@d1", curCoin.ToString());
		str = str.Replace("@d2", afterCoin.ToString());
		str = str.Replace("@d3", curHp.ToString());
		str = str.Replace("@d4", afterHp.ToString());

		// Confirming charges the current _chargeCnt; declining closes the popup and fires
		// evCancel.
		csPopup.showFitPopupYESNO(string.Empty,csGameManager.GetString("HP000003"), str, (string key) =>{
			sendChargeHp(_chargeCnt);
		},(string key) =>{
			OnClose();
			
		},(string key) =>{
			OnClose();
			
		}, null, null);	


	}
	
	public void OnShowPicker(){
		csSelectCoinPopup popup = csSelectCoinPopup.createInstanceFromPrefab();
		popup.evSelected += (int coin) =>
		{
			_chargeCnt = coin;
			_labelNumber.text = _chargeCnt.ToString();
		};

	}	

}
