/*
 * Lists the sub stories of the thief mode. Start shows the IC point text and sends a request for
 * the sub list. The network manager then calls receiveData, which rebuilds the grid with one item
 * per entry in the response. Tapping an item passes its scenario id to evTouchSubItem, which moves
 * into that sub story from the story map. A button drawn in OnGUI closes the page.
 */
using UnityEngine;
using System;

/// <summary>
/// 怪盗モードサブストーリー一覧
/// </summary>
public class csStoryMapKaitouSubListPage : csFullSCComponentBase
{
	[SerializeField] private	UIScrollView		_scrollView;		//	グリッドのスクロールビュー.
	[SerializeField] private	UIGrid				_grid;				//	キャラ一覧部分のグリッド.
	[SerializeField] private	UILabel				_labelICPoint;		//	IcPoint表示用ラベル.

	protected override void Start()
	{
		base.Start();

		string keyIcPointText = csGameManager.GetString("SD000001");
		
		if (_labelICPoint != null)
		{
			// The "@d" placeholder in the localized text is replaced with the player's current IC
			// points.
			_labelICPoint.text = keyIcPointText.Replace("@d", GM.GameInfo.StatusInfo.IcPoint.ToString());
		}

		sendGetSubList();
	}
		
	/// <summary>
	/// OnGUI.デバッグ用
	/// </summary>
	private void OnGUI()
	{
		// GUI.Button is true on the frame the button is clicked, so OnClose runs once per click.
		if (GUI.Button(new Rect(0.0f, 0.0f, 200.0f, 100.0f), "BACK!!!"))
		{
			OnClose();
		}
	}

	/// <summary>
	/// 終了する処理.
	/// </summary>
	private void OnClose()
	{
		bool debugSubList = false;

		if (!debugSubList)
		{
			// サブストーリーマップ復帰.
			GameHandlerTheif.moveToStoryScene();
		}
		else
		{
			// デバッグ暫定でトップに戻る.
			GM.MoveSceneHome();
		}
	}

	/// <summary>
	/// 項目オブジェクトを追加する
	/// </summary>
	private void addSubItem(KaitouSideSceneData data)
	{
		string path = "Project/Detect/Prefabs/StoryMap/StorySubListItem";
		GameObject instance = csAssistFunc.LoadResObj(base.gameObject, path);

		csStoryMapThiefSubListItem comp = instance.GetComponent<csStoryMapThiefSubListItem>();
		comp.Init(data);
		// The page listens to each item, so a tap goes straight to evTouchSubItem with that item's
		// id.
		comp.evTouchSubItem += evTouchSubItem;

		// アイテム追加
		_grid.AddChild(instance.transform);
	}

	/// <summary>
	/// アイテムを全て削除する
	/// </summary>
	private void resetItems()
	{
		// Each child is detached from the grid, destroyed and flagged for repositioning, so the
		// next layout starts from an empty grid.
		BetterList<Transform> itemList = _grid.GetChildList();
		foreach (Transform item in itemList)
		{
			_grid.RemoveChild(item);
			UnityEngine.Object.Destroy(item.gameObject);
			_grid.repositionNow = true;
		}
	}

	/// <summary>
	/// アイテム押下時のイベント
	/// </summary>
	private void evTouchSubItem(string sceId)
	{
		// A null or empty id logs an error and leaves the scene unchanged.
		if (string.IsNullOrEmpty(sceId))
		{
			Debug.LogError("SCEID NULL");
			return;
		}
		GameHandlerTheif.moveNextStory(csGameManager.SceneState.STORY_MAP, StoryType.SUBSTORY, sceId, 0);
	}

	/// <summary>
	/// ショップに移動する
	/// </summary>
	private void moveShop()
	{
		C.GM().MoveScene(csGameManager.SceneState.SHOP, new csSceneSwapData(csGameManager.SceneState.STORY_MAP, (byte)csStoryMapMoneySwapData.SceneType.Money, (byte)csGameManager.SceneState.NONE));
	}

	// サーバーへ要求する処理群
	// サーバーへ通信するときは必ずユーザーＩＤ必要。
	#region -SERVER REQUEST----------------------------------------

	/// <summary>
	/// RESTによるサブ一覧取得要求.
	/// </summary>
	private void sendGetSubList()
	{
		// The list request sends no parameters.
		string[] param = new string[0];

		GM.NetMgr.SendPacket(param, csNetManager.Url_Type.STGetSubList, this.gameObject, receiveData);
	}

	// << レスポンスメソッド >>

	/// <summary>
	/// レスポンスデータを受信して後続の処理に分岐する
	/// </summary>
	/// <returns>true : 処理継続 / false : 処理中断</returns>
	public bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// An empty or null response returns false, which stops further handling; a failed result
		// check below still returns true.
		if (jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}

		JSONObject jso = new JSONObject(jsonStr);

		// result_code・result_message から通信結果の取得.
		if (!jsoUtil.jsoResultCheck(jso))
		{
			// サーバーから通信失敗の結果が返されたので、処理終了.
			return true;
		}
		
		switch (type)
		{
			case csNetManager.Url_Type.STGetSubList:
			{
				// Old items are removed first, so a repeated response does not stack entries.
				resetItems();

				string label = "sidelist";

				// The loop count comes from res_data.sidelist_cnt, and each index i reads its
				// fields from res_data.sidelist[i].
				int count = jsoUtil.jsoIntRead(jso, "res_data", "sidelist_cnt");

				for (int i = 0; i < count; ++i)
				{
					string stage_title = jsoUtil.jsoStringRead(jso, "res_data", label, i, "stage_title");

					string stage_sub_title = jsoUtil.jsoStringRead(jso, "res_data", label, i, "stage_sub_title");

					string sceMasterId = jsoUtil.jsoStringRead(jso, "res_data", label, i, "sce_master_id");

					string status = jsoUtil.jsoStringRead(jso, "res_data", label, i, "status");

					int consumedhp = jsoUtil.jsoIntRead(jso, "res_data", label, i, "consumed_hp");

					string thumbnail = jsoUtil.jsoStringRead(jso, "res_data", label, i, "thumbnail");

					KaitouSideSceneData sceneData =
						new KaitouSideSceneData(sceMasterId, status,
							stage_title, stage_sub_title, "S",
							consumedhp, thumbnail
							);

					addSubItem(sceneData);
				}

				// The scroll position is reset once, after all items have been added.
				_scrollView.ResetPosition();

				break;
			}
		}

		return true;
	}
	#endregion --------------------------------------------------
}
