/*
 * Fetches notices from the server and shows them one popup at a time, then reports completion.
 * StartNotice sends the request; receiveData parses the list, stores it through Reset, and either
 * shows the login bonus popup first or goes straight to Next. Each OK advances to the next notice,
 * and evFinishedNotice fires when the list runs out or a popup is backed out of.
 */
using UnityEngine;
using System.Collections.Generic;

public class csNoticeController : MonoBehaviour
{
	#region callback declare
	public delegate void FinishedNotice();
	public event FinishedNotice evFinishedNotice;
	#endregion

	#region member variable
	private int _currentIdx = 0;
	private List<csNoticeInfo> _noticeList = new List<csNoticeInfo>();
	#endregion		// member variable

	#region control flow

	public void Reset(List<csNoticeInfo> noticeList)
	{
		_currentIdx = 0;
		_noticeList = noticeList;
	}

	// Start 이벤트
	private void Start()
	{
		_currentIdx = 0;
	}

	// OnDestroy 이벤트
	private void OnDestroy()
	{
		evFinishedNotice = null;
	}

	#endregion		// control flow

	#region UI Method

	public void StartNotice()
	{
		sendGetNotice();
	}

	private void Next()
	{
		// Finish runs only when Show finds no notice left, so an empty list finishes at once.
		if(Show() == false)
		{
			Finish();
		}
	}

	public bool Show()
	{
		if(_currentIdx < _noticeList.Count)
		{
			csPopup.showFitPopupOK(
				string.Empty,
				_noticeList[_currentIdx].Title,
				_noticeList[_currentIdx].Content,
				new csPopup.PopupActionOk(OnNext),
				new csPopup.PopupActionBack(OnCancel));
			
			// The index advances when the popup opens, not when it closes, so the OK callback's
			// Next moves on to the following notice.
			_currentIdx++;
			
			return true;
		}
		return false;
	}

	private void Finish()
	{
		if(evFinishedNotice != null)
		{
			evFinishedNotice();
		}
	}

	private void OnNext(string key)
	{
		Next();
	}

	private void OnCancel(string key)
	{
		Finish();
	}

	private void sendGetNotice()
	{
		string[] reqTitle = new string[] { };

		C.GM().NetMgr.SendPacket(reqTitle
		                         , csNetManager.Url_Type.NoticeGetNotice
		                         , gameObject
		                         , receiveData);
	}

	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		if(jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}

		JSONObject jso = new JSONObject(jsonStr);
		if(jsoUtil.jsoResultCheck(jso) == false)
		{
			return true;
		}
		
		switch(type)
		{
		case csNetManager.Url_Type.NoticeGetNotice:

			List<csNoticeInfo> noticeList = new List<csNoticeInfo>();
			// The count field, not the array length, bounds the loop; each entry is read by index
			// from res_data.notice_list.
			int cnt = jsoUtil.jsoIntRead(jso, "res_data", "notice_list_cnt");
			for(int i = 0; i < cnt; i++)
			{
				string noticeType = jsoUtil.jsoStringRead(jso, "res_data", "notice_list", i, "notice_type");
				string title = jsoUtil.jsoStringRead(jso, "res_data", "notice_list", i, "title");
				string content = jsoUtil.jsoStringRead(jso, "res_data", "notice_list", i, "content");

				csNoticeInfo data = new csNoticeInfo(noticeType, title, content);

				noticeList.Add(data);
			}

			Reset(noticeList);
			// 노티스 리스트 뽑아옴

			if (C.GM().GameInfo.LoginbonusInfo.IsLoginBonus)
			{
				// 로그인 보너스 보여주고
				csLoginBonusPopup popup = csLoginBonusPopup.showPopup(string.Empty);
				// Next runs when the bonus popup completes, so notices appear only after the
				// bonus, which is marked complete right away.
				popup.evLoginBonusComplete += new csLoginBonusPopup.LoginBonusComplete(Next);
				C.GM().GameInfo.LoginbonusInfo.completeLoginBonus();
			}
			else
			{
				Next();
			}
			
			break;
		}		

		return true;
	}

	#endregion		// UI Method
}
