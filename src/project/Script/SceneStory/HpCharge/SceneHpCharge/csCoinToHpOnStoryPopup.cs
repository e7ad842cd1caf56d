/*
 * Shows the scene number and coin amount given through setSceneNo, and charges that amount when
 * OnCharge runs.
 */
using UnityEngine;
using System;

public class csCoinToHpOnStoryPopup : csHpChargePopupBase {
	
	[SerializeField]
	private UILabel _labelMessage;
	
	private int _needHp;

	private string _sceneNo = string.Empty;

	protected override void Awake (){
		
		base.Awake ();
	}
	
	protected override void Start (){
		
		base.Start ();

		string str = csGameManager.GetString("IT000014");
		//"つぎのストーリを読むためには~@d1を／\nどうしても読むためには~@d2コイン必要"

		str = str.Replace("@d1", _sceneNo);
		str = str.Replace("@d2", _needHp.ToString());

		_labelMessage.text = str;
	}
	
	/// <summary>
	/// Must run before Start for the message to show these values; otherwise the label gets an
	/// empty scene number and 0.
	/// </summary>
	public void setSceneNo(string sceneNo , int needHp)
	{
		_sceneNo = sceneNo;
		_needHp = needHp;
	}
	
	public void OnCharge()
	{
		sendChargeHp(_needHp);
	}
}
