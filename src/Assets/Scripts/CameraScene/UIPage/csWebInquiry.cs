/*
 * Full-screen inquiry form where the user picks one of four categories from a popup, enters an
 * email and a message, and sends them to the server. The category buttons update _category and the
 * shown label through setCategoryLabel. OnSend checks the email and the message before sendInquiry
 * posts them, and receiveData closes the page once the server confirms. OnInputContent watches the
 * message text so that two newlines typed in a row end editing.
 */
using System.Text.RegularExpressions;
using UnityEngine;



public class csWebInquiry : csFullSCComponentBase
{
	/// <summary>
	/// The member names are sent as the category value, so renaming a member changes what the
	/// server receives.
	/// </summary>
	private enum Category
	{
		error,
		riposteMobile,
		opinion,
		etc,
	}
	
	[SerializeField]
	private UIScrollView _scrollMain;
	[SerializeField]
	private UIScrollView _scrollContent;
	[SerializeField]
	private UILabel _labelAppName;
	[SerializeField]
	private UILabel _labelCategory;
	[SerializeField]
	private UILabel _labelEmail;
	[SerializeField]
	private UILabel _labelContent;
	[SerializeField]
	private GameObject _objCategoryPop;
	[SerializeField]
	private UIInput _inputContent;



	private Category _category;
	private int _enterCnt;
	/// <summary>
	/// Message text as of the last OnInputContent call; it stays null until the first call, which
	/// only records the text.
	/// </summary>
	private string _prevText;
	
	private bool isFirst = true;


	public static csWebInquiry createInstanceFromPrefab() {
		GameObject obj = csAssistFunc.LoadResObj(C.MAINROOT(), "Prefabs/Common/WebInquiry");
		return obj.GetComponent<csWebInquiry>();
	}






	protected override void Awake()
	{
		base.Awake();

		_objCategoryPop.SetActive(false);

	}

	protected override void Start()
	{
		base.Start();
		_labelAppName.text = csGameManager.GetString("CM000070");
		setCategoryLabel();
	}

	void OnDestroy() {
	}
	// Update is called once per frame
	void Update () {
		
		// The scroll views are reset once, on the first frame, which comes after Start has filled
		// the labels.
		if(isFirst)
		{
			isFirst = false;
			
			_scrollMain.ResetPosition();
			_scrollContent.ResetPosition();
		}
	}
	
	private void setCategoryLabel() {
		string strCategory = string.Empty;
		switch(_category) {
		case Category.opinion :
			strCategory = csGameManager.GetString("CM000073");
			break;
		case Category.etc :
			strCategory = csGameManager.GetString("CM000074");
			break;
		case Category.riposteMobile :
			strCategory = csGameManager.GetString("CM000072");
			break;
		case Category.error :
			strCategory = csGameManager.GetString("CM000071");
			break;
		// Any value outside the four named members falls back to error and is written back to
		// _category.
		default :
			strCategory = csGameManager.GetString("CM000071");
			_category = Category.error;
			break;
		}
		_labelCategory.text = strCategory;
	}


	#region Button

	public void OnClose()
	{
		OnBack();
	}
	
	public void OnCategory()
	{
		_objCategoryPop.SetActive(true);
	}
	
	public void OnSend() {
		
		// Match is not anchored, so the email passes if any part of it fits the address pattern.
		Regex mailRegex = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
		Match match = mailRegex.Match(_labelEmail.text);
		if(!match.Success) {
			csPopup.showFitPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("CM000079"));
		}
		else if(string.IsNullOrEmpty(_labelContent.text)) {
			csPopup.showFitPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("CM000082"));
		}
		else {
			sendInquiry(_labelEmail.text, _category.ToString(), _labelContent.text);
		}
	}
	public void OnInputMail() {
		
	}
	public void OnInputContent() {
		if(_prevText == null) {
			_prevText = _labelContent.text;
			_enterCnt = 0;
			return;
		}
		if(_prevText != null) {
			string input = null;
			
			string strA = _prevText;
			string strB = _labelContent.text;
			
			
			// Finds the first character that differs between the old and new text, or the first
			// appended character; a deletion or unchanged text leaves input null. Example: old
			// "ab" and new "ab" plus a newline give a newline as input.
			char[] charA = strA.ToCharArray();
			char[] charB = strB.ToCharArray();
			
			_prevText = _labelContent.text;
			
			
			for(int i = 0; i < charB.Length; ++i) {
				if(i < charA.Length) {
					if(charA[i].Equals(charB[i])) {
						
					} else {
						input = charB[i].ToString();
						break;
					}
				} else {
					input = charB[i].ToString();
					break;
				}
			}
			
			// Two newlines typed one after another deselect the input and reset the count; any
			// other edit also resets it, so newlines typed apart never add up.
			if("\n".Equals(input)) {
				_enterCnt++;
				
				if(_enterCnt >= 2) {
					_enterCnt = 0;
					_inputContent.isSelected = false;
				}
			} else {
				_enterCnt = 0;
			}
		}
	}

	public void OnCategoryError() {
		_category = Category.error;
		_objCategoryPop.SetActive(false);
		setCategoryLabel();
	}
	public void OnCategoryRiposteMobile() {
		_category = Category.riposteMobile;
		_objCategoryPop.SetActive(false);
		setCategoryLabel();
	}
	public void OnCategoryOpinion() {
		_category = Category.opinion;
		_objCategoryPop.SetActive(false);
		setCategoryLabel();
	}
	public void OnCategoryEtc() {
		_category = Category.etc;
		_objCategoryPop.SetActive(false);
		setCategoryLabel();
	}
	#endregion
	
	
	#region Network Action
	/// <summary>
	/// Arguments alternate key and value strings; receiveData handles the reply.
	/// </summary>
	private void sendInquiry(string email, string category, string content) {
		string[] args = new string[] {
			"email",  email,
			"category", category,
			"content", content,
		};
		GM.NetMgr.SendPacket(args, csNetManager.Url_Type.WebInquiry, gameObject, receiveData);
	}
	#endregion
	
	
	
	#region Packet Response Data Action
	/// <summary>
	/// Returns false only for a null or empty reply; a reply that fails the result check still
	/// returns true and shows nothing. On success, both popup callbacks close the page.
	/// </summary>
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		if(jsonStr == null || jsonStr.Equals(string.Empty)) {
			return false;
		}
		
		JSONObject jso = new JSONObject(jsonStr);
		
		if(jsoUtil.jsoResultCheck(jso)) {
			switch(type) {
			case csNetManager.Url_Type.WebInquiry:
				csPopup.showFitPopupOK(string.Empty, 
				                       string.Empty, 
				                       csGameManager.GetString("CM000080") + "\n" + csGameManager.GetString("CM000081"),
				                       (string key) => { OnClose(); },
				                       (string key) => { OnClose(); }
				                       );

				break;
			}
		} else {
			
		}
		return true;
	}
	#endregion
}
