/*
 * One row of the notice list: it holds a NoticeInfo title, shows it on Start and raises
 * evTouchItem with it when clicked.
 */
using UnityEngine;

public class csNoticeListItem : MonoBehaviour {

	public class NoticeInfo
	{
		private string _title = string.Empty;
		
		public NoticeInfo(string title)
		{
			_title = title;
		}
		
		public string Title
		{
			get{return _title;}
		}
	}

	#region callback declare
	public delegate void TouchItem(NoticeInfo data);
	public event TouchItem evTouchItem;
	#endregion

	#region member variable
	[SerializeField] private UILabel _labelTitle;
	
	private NoticeInfo _data = null;
	#endregion		// member variable

	#region control flow

	// Start 이벤트
	private void Start()
	{
		if(_data != null)
		{
			_labelTitle.text = _data.Title;
		}
	}

	/// <summary>
	/// Call this before Start runs; data set later is not shown on the label but is still sent on
	/// click.
	/// </summary>
	public void Init(NoticeInfo data)
	{
		_data = data;
	}

	private void OnClick()
	{
		if(evTouchItem != null && _data != null)
		{
			evTouchItem(_data);
		}
	}

	#endregion		// control flow
}
