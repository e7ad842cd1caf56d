/*
 * Popup that asks for the user's birth date. OnSelectYear opens the date picker and stores the
 * chosen date, and OnOK sends it to the server. A confirmed reply saves the returned age and
 * payment limit into the user info, shows a notice and closes the popup.
 */
using System;
using UnityEngine;


public class csAgeVerificationPopup : csPopupComponentBase 
{
	[SerializeField]
	private UILabel _selectedAge;
	private string _age;
	

	public static csAgeVerificationPopup createFromFrefab() {
		csAgeVerificationPopup com = csAssistFunc.LoadTargetProjectPrefab<csAgeVerificationPopup>(C.MAINROOT(), "Common", "AgeVerificationPopup");

		return com;
	}

	protected override void Awake() {
		base.Awake();
	}
	
	public void OnOK() {
		// Without a chosen date, an error popup is shown and nothing is sent.
		if(!string.IsNullOrEmpty(_age)) {
			sendRetry(_age);
		} else {
			csPopup.showPopup(ePOPUP_TYPE.OK, csGameManager.GetString("ER000001"), csGameManager.GetString("ER000004"));
		}
	}
	
	public void OnSelectYear() {
		csSelectAgePopup pop = csSelectAgePopup.createInstanceFromPrefab();
		pop.evSelected += (int year, int month, int day) => {
			// The date is kept as yyyyMMdd: year 1990, month 3, day 7 becomes "19900307", and the
			// label shows @d1 as 1990 and @d2 as 03.
			_age = year.ToString("#0000") + month.ToString("#00") + day.ToString("#00");
			
			string strTemp = csGameManager.GetString("CM000019").Replace("@d1", year.ToString ("#0000"));
			strTemp = strTemp.Replace("@d2", month.ToString ("#00"));
			_selectedAge.text = strTemp;
		};
	}
		
	
	private void sendRetry(string age ) {
		string[] args = new string[] {
			"birth_year", _age,
		};
		
		GM.NetMgr.SendPacket(args, csNetManager.Url_Type.PaymentSetAge, gameObject, receiveData);
	}
	
	

	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		// Returns false only for a null or empty reply; a reply that fails the result check still
		// returns true and shows no message.
		if(jsonStr == null || jsonStr.Equals(string.Empty)) {
			return false;
		}
		
		JSONObject jso = new JSONObject(jsonStr);
		
		if(jsoUtil.jsoResultCheck(jso)) {
			
			string age;
			int payPossibleLimit;
			switch(type) {
			case csNetManager.Url_Type.PaymentSetAge:
				age = jsoUtil.jsoStringRead(jso, "res_data", "age");
				payPossibleLimit = jsoUtil.jsoIntRead(jso, "res_data", "paypossible");
				
				GM.GameInfo.UserInfo.Age = age;
				GM.GameInfo.UserInfo.PayPossibleLimit = payPossibleLimit;
				
				
				csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("CM000009"));
				OnBack();
				break;
			}
		} else {
			
		}
		return true;
	}


}
