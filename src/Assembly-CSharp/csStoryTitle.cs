/*
 * Fills the title label from a localized template, replacing @d1 with the current stage number and
 * @d2 with the scene number, and mirrors the result into a shadow label.
 */
using UnityEngine;
public class csStoryTitle : csStoryUserStatusPartsBase 
{
	//=========================================================================================
	// ゲー厶オブジェクトへの参照
	//=========================================================================================
	[SerializeField] private UILabel _labelTitle;
	[SerializeField] private UILabel _labelTitleShadow;
	
	void Start()
	{
		ResetTitle();
	}
	
	public void ResetTitle()
	{
		// Without a parent the labels keep their previous text; ResetTitle is public, so it can be
		// called again later to refresh them.
		if(null != Parent)
		{
			string stageNum = Parent.GM.GameInfo.CurrentStoryInfo.StageNoNum;
			string sceneNum = Parent.GM.GameInfo.CurrentStoryInfo.SceneNoNum;
			string title = csGameManager.GetString("ST000033").Replace("@d1",stageNum);	//第＠ａ１話
			title = title.Replace("@d2",sceneNum);								//＠ａ２場
			
			//タイトルを再設定
			SetTitle(title);
		}
	}
	
	private void SetTitle(string title)
	{
		_labelTitle.text = title;
		_labelTitleShadow.text = "[b]" + _labelTitle.text;
	}
}
