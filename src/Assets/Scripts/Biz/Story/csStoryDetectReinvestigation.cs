/*
 * Builds the reinvestigation page from its prefab and at once asks the server for the stage's
 * data, with from_badend set to "N". The reply fills in the navigator's line and a text with the
 * reinvestigation limit followed by one suspect name per line. Closing raises
 * evDetectReinvestigationFinished before the page closes.
 */
using UnityEngine;

/// <summary>
/// In-story page of a stage's reinvestigation (suspect) information, opened from the story menu.
/// </summary>
public class csStoryDetectReinvestigation : csFullSCComponentBase
{
	public delegate void DetectReinvestigationFinished(csStoryDetectReinvestigation page);
	public event DetectReinvestigationFinished evDetectReinvestigationFinished;

	[SerializeField] private UILabel _labelLine = null;
	[SerializeField] private UILabel _labelSuspects = null;

	public static csStoryDetectReinvestigation createInstanceFromPrefab(string stageId)
	{
		csStoryDetectReinvestigation page = csAssistFunc.LoadResObj(C.MAINROOT(), "Project/Detect/Prefabs/Story/StoryDetectReinvestigation").GetComponent<csStoryDetectReinvestigation>();
		string[] param = {
			"sce_stage_id",		stageId,
			"from_badend",		"N"
		};
		C.GM().NetMgr.SendPacket(param, csNetManager.Url_Type.DTGetReinvestigationInfo, page.gameObject, page.receiveData);
		return page;
	}

	// 再捜査情報: ナビのセリフ、再捜査できる回数、容疑者
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		// An empty reply returns false and leaves the labels untouched.
		if(string.IsNullOrEmpty(jsonStr)) {
			return false;
		}
		JSONObject resultJson = new JSONObject(jsonStr);
		// A failed result leaves the labels as they are in the prefab.
		if(jsoUtil.jsoResultCheck(resultJson)) {
			_labelLine.text = jsoUtil.jsoStringRead(resultJson, "res_data", "agent_line");
			// With limit 2, "@d" becomes "2", and each suspect's name follows on its own line,
			// looked up by its char_no.
			string text = csGameManager.GetString("RT000003").Replace("@d", jsoUtil.jsoIntRead(resultJson, "res_data", "limit").ToString());
			int cnt = jsoUtil.jsoIntRead(resultJson, "res_data", "suspect_cnt");
			for(int i = 0; i < cnt; i++) {
				text += "\n" + GM.StrMgr.CharInfo.getName(jsoUtil.jsoStringRead(resultJson, "res_data", "suspect", i, "char_no"));
			}
			_labelSuspects.text = text;
		}
		return true;
	}

	public void OnClose()
	{
		if (evDetectReinvestigationFinished != null)
		{
			// Listeners run while the page still exists, before close.
			evDetectReinvestigationFinished(this);
		}
		close();
	}
}
