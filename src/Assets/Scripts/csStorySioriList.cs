/*
 * Shows the player's bookmarks and opens the story at the chosen one. Start requests
 * STGetSioriList, receiveData keeps the reply in _jso and fills the labels, and OnSelectSiori
 * reads its ids from that same reply. A selection made before the reply arrives reads null _jso,
 * so it passes empty ids.
 */
using UnityEngine;

/// <summary>
/// Bookmark list page of the story (prefab Prefabs/Story/StorySioriList).
/// </summary>
public class csStorySioriList : csFullSCComponentBase
{
	[SerializeField]	private UILabel[]	_labelSioris;		// しおり一つに一行
	private JSONObject _jso;

	void Start() {
		GM.NetMgr.SendPacket(new string[0], csNetManager.Url_Type.STGetSioriList, this.gameObject, receiveData);
	}

	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		_jso = new JSONObject(jsonStr);
		int cnt = jsoUtil.jsoIntRead(_jso, "res_data", "siori_cnt");
		// Stops at whichever is smaller, the reply's siori_cnt or the label count, so any extra
		// labels keep their old text.
		for (int i = 0; i < cnt && i < _labelSioris.Length; i++) {
			_labelSioris[i].text = jsoUtil.jsoStringRead(_jso, "res_data", "siori_list", i, "scene_title") + " " + jsoUtil.jsoStringRead(_jso, "res_data", "siori_list", i, "siori_idx");
		}
		return true;
	}

	public void OnSelectSiori(int index) {
		csLoadStorySwapData data = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)StoryType.MAINSTORY_SIORI, 0, jsoUtil.jsoStringRead(_jso, "res_data", "siori_list", index, "sce_master_id"));
		data.SioriNo = jsoUtil.jsoStringRead(_jso, "res_data", "siori_list", index, "siori_no");
		GM.MoveScene(csGameManager.SceneState.LOAD_STORY, data);
	}
}
