/*
 * Shows the story read so far as one text label. showPopup creates the prefab under the MainRoot
 * object and calls Init, which builds the text from every row before the current row. Start then
 * puts the scroll panel one depth above the popup's own panel and moves the view. OnClose raises
 * evPopupClose before calling OnBack.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryHistoryPopup : csPopupComponentBase
{
	public enum ColorTypes
	{
		Name,
		Content,
		NameAndContent
	}
	
	public delegate void PopupClose();
	public event PopupClose evPopupClose;
	
	public static csStoryHistoryPopup showPopup(csStory.RowData row, 
		List<SceneData> listStoryData, 
		List<SelectData> listSelectData,
	    csStorySaveManager saveManager,
		ColorTypes colorType)
	{
		GameObject popup = getPopup();
		if (popup != null)
		{
			csStoryHistoryPopup popupCmp = popup.GetComponent<csStoryHistoryPopup>();
			popupCmp.Init(row, listStoryData, listSelectData, saveManager, colorType);
		}
		
		return popup.GetComponent<csStoryHistoryPopup>();
	}
	
	#region single object store
	private static GameObject getPopup()
	{
		GameObject root = GameObject.FindWithTag("MainRoot");
		string filePath = "Project/Detect/Prefabs/Story/StoryHistoryPopup";
		int startDepth = -300;
		return createInstance(root, filePath, startDepth);
	}
	#endregion
	
	[SerializeField] private UILabel _labelTitle;
	[SerializeField] private UILabel _labelHistory;
	[SerializeField] private UIScrollView _scrollView;
	
	private ColorTypes _colorType;
	protected override void Start()
	{
		base.Start();
		
		UIPanel panel = _scrollView.gameObject.GetComponent<UIPanel>();
		if (panel != null)
		{
			UIPanel basePanel = this.gameObject.GetComponent<UIPanel>();
			panel.depth = basePanel.depth + 1;
		}
		
		// This runs in Start, which Unity calls after showPopup has already run Init, so the label
		// already holds the full history when the view is reset and moved by one panel height.
		_scrollView.ResetPosition();
		_scrollView.MoveRelative(new Vector3(0, _scrollView.panel.height));
	}
	
	public void Init(csStory.RowData row, 
		List<SceneData> listStoryData,
		List<SelectData> listSelectData,
	    csStorySaveManager saveManager,
		ColorTypes colorType)
	{
		_colorType = colorType;
		string history = csStoryHistoryConverter.HistoryInit();
		
		// i is passed by ref to setJumpedIndex, which can move the loop position based on the save
		// manager and the current row, so a row is not always followed by the next index.
		for (int i = 0; i < row.CurrentIndex; i++)
		{
			SceneData data = listStoryData[i];
			// Rows with page "S" are choices. The link the player picked is read back from the
			// save manager and matched against SelectData by both action id and link.
			if (data.page.Equals("S"))
			{
				string link = saveManager.getOldSelectedLink(data.action_id);
				            
				SelectData sData = listSelectData.Find(x => x.localId.Equals(data.action_id) && x.link.Equals(link));
				history += csStoryHistoryConverter.MakeSelectLine(sData);
			}
			else
			{
				string name = listStoryData[i].u_char_no.ToString();
				// A row without a positive character number falls back to the key "100" when its
				// image number is 100, so its line gets the name and colour stored under "100".
				if (string.IsNullOrEmpty(name) || listStoryData[i].u_char_no <= 0)
				{
					if (listStoryData[i].u_img_no == 100)
					{
						name = 100.ToString();
					}
				}
				
				string nameStr = GM.StrMgr.CharInfo.getName(name);
				string content = listStoryData[i].content;
				string nameColor = GM.StrMgr.CharInfo.getColor(name);
				
				history += csStoryHistoryConverter.MakeLine(nameStr, content, nameColor, _colorType);
			}
			
			csStory.RowData.setJumpedIndex(ref i, saveManager, data, listStoryData);
		}
		
		// The footer is appended before DecodeHistory runs, so decoding covers the header, every
		// line and the footer together.
		history += csStoryHistoryConverter.HistoryFooter();
		history = csStoryHistoryConverter.DecodeHistory(history);
		
		_labelHistory.text = history;
	}
	
	public void OnClose()
	{
		if (evPopupClose != null)
		{
			evPopupClose();
		}
		
		OnBack();
	}
}
