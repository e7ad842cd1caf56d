/*
 * Full-screen notice list page that fills a UIGrid with csNoticeListItem rows inside a scroll
 * view. Awake calls sendNoticeList, which adds six fixed titles and does not send a request;
 * receiveData only validates a response and handles no type. Touching a row logs its title.
 */
using UnityEngine;

public class csNoticeList : csFullSCComponentBase
{
	#region member variable

	[SerializeField] private UIGrid _grid;
	[SerializeField] private UIScrollView _scroll;

	#endregion		// member variable

	#region control flow
	
	public static csNoticeList createFromPrefab()
	{
		string prefab = "Project/Detect/Prefabs/Common/NoticeList";
		
		// Returns the csNoticeList on the base component's object, or null if the prefab lacks
		// one.
		csFullSCComponentBase component = getComponentFromPrefab(prefab, C.MAINROOT(), 606);
		return component.GetComponent<csNoticeList>();
	}

	// Awake 이벤트
	override protected void Awake()
	{
		base.Awake();

		sendNoticeList();
	}

	#endregion		// control flow

	#region UI Method

	public void OnClose()
	{
		OnBack();
	}

	private void addItem(csNoticeListItem.NoticeInfo data)
	{
		string prefabPath = "Project/Detect/Prefabs/Common/NoticeListItem";
		
		// Load Prefab
		GameObject obj = csAssistFunc.LoadResObj(gameObject, prefabPath);
		
		// Get Compoent
		csNoticeListItem item = obj.GetComponent<csNoticeListItem>();
		// Each row raises evTouchItem on click with its own NoticeInfo.
		item.evTouchItem += new csNoticeListItem.TouchItem(evTouchNoticeItem);
		
		// Init
		item.Init(data);
		
		// Grid Add
		_grid.AddChild(item.transform);
		// ResetPosition snaps the scroll view back to its start after each addition, so the list
		// shows from the top once the grid has placed the row.
		_scroll.ResetPosition();
	}

	private void evTouchNoticeItem(csNoticeListItem.NoticeInfo data)
	{
		Debug.Log("TOUCH title = " + data.Title);
	}

	#endregion		// UI Method

	#region NetWork
	
	private void sendNoticeList()
	{
		addItem(new csNoticeListItem.NoticeInfo("item01"));
		addItem(new csNoticeListItem.NoticeInfo("notice02"));
		addItem(new csNoticeListItem.NoticeInfo("noteice030303033"));
		addItem(new csNoticeListItem.NoticeInfo("ahahkahkajkaaa"));
		addItem(new csNoticeListItem.NoticeInfo("bbbbbbbbbbbbbbbbbbbbb"));
		addItem(new csNoticeListItem.NoticeInfo("dddddddddddddddddddddddddddddddd"));
	}

	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// An empty body returns false; a failed result check returns true without reading any
		// data.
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
			case csNetManager.Url_Type.TestAppInfo:
				break;
		}		
		
		return true;
	}
	#endregion		// NetWork
}
