/*
 * Shows the current HP, the coin balance and the required HP in three labels, and charges the
 * required amount when OnCharge runs.
 */
using UnityEngine;
using System;

public class csOneCoinToHpOnStoryAutoPopup : csHpChargePopupBase {

	[SerializeField]
	private UILabel _labelTicket;

	[SerializeField]
	private UILabel _labelCoin;

	[SerializeField]
	private UILabel _labelMessage;
	
	

	protected override void Awake (){
		
		base.Awake ();
	}
	
	protected override void Start (){

		base.Start ();

		_labelTicket.text = csGameManager.GetString("IT000012").Replace("@d",GM.GameInfo.StatusInfo.HP.ToString());
		_labelCoin.text = csGameManager.GetString("IT000013").Replace("@d",GM.GameInfo.StatusInfo.Coin.ToString());
		_labelMessage.text = csGameManager.GetString("HP000009").Replace("@d",_requiredHp.ToString());
	}
	
	public void OnCharge()
	{
		// Uses _requiredHp from setData, which showHpChargePopup sets; if setData was never
		// called, 0 is sent.
		sendChargeHp(_requiredHp);
	}
}
