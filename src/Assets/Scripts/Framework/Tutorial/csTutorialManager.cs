using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チュートリアルマネージャークラス
/// </summary>
public class csTutorialManager : MonoBehaviour
{
	// クリアアクションやエンドチュートリアルなど通信後のコールバッククラス
	public delegate void SendMyEndTutorialCallbackError();

	public delegate void SendMyEndTutorialCallbackSuccess(string[] tutorialMasterIds);

	public delegate void TutorialCallback(csTutorialMasterInfo info);

	private static csGameManager _gameManager = null;

	private Dictionary<csTutorialMasterInfo.StartType, List<csTutorialMasterInfo>> _dic = new Dictionary<csTutorialMasterInfo.StartType, List<csTutorialMasterInfo>>();

	private csTutorialMasterInfo _loadingTutorialMasterInfo;

	private csStoryResourceLoadManager _resourceLoadmanager;

	private csStoryDataManager _dataManager;

	private List<SceneData> _sceneDataList;
	private csTutorialMasterInfo _clearActionEachTutorialStepInfo;

	public event TutorialCallback evTutorialCallback;

	public event SendMyEndTutorialCallbackSuccess evSendMyEndTutorialCallbackSuccess;

	public event SendMyEndTutorialCallbackError evSendMyEndTutorialCallbackError;


	// GameManager
	public static csGameManager GM
	{
		get
		{
			if (_gameManager == null)
			{
				_gameManager = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
			}
			return _gameManager;
		}
	}

	// チュートリアルマスタを読み込んだらそれを取得できるプロパティ
	public csTutorialMasterInfo LoadingTutorialMasterInfo
	{
		get { return _loadingTutorialMasterInfo; }
	}

	public bool isTutorial
	{
		get { return _loadingTutorialMasterInfo != null; }
	}

	public static void Init(List<csTutorialMasterInfo> list)
	{
		csTutorialManager manager = csTutorialManager.GM.TutorialMgr;
		manager.InitWithList(list);
	}

	// チュートリアル中ならTrueを返す
	public static bool IsTutorial()
	{
		csTutorialManager manager = csTutorialManager.GM.TutorialMgr;
		return manager.isTutorial;
	}

	public static bool CheckTutorial(csTutorialMasterInfo.StartType type, string typeDetail)
	{
		return CheckTutorial(type, typeDetail, null);
	}

	public static bool CheckTutorial(csTutorialMasterInfo.StartType type, string typeDetail, TutorialCallback callback)
	{
		if (GM != null)
		{
			csTutorialManager manager = csTutorialManager.GM.TutorialMgr;
			return manager.CheckTutorialWithList(type, typeDetail, callback);
		}
		return false;
	}

	public static void ClearTutorial(csTutorialMasterInfo info)
	{
		csTutorialManager manager = csTutorialManager.GM.TutorialMgr;
		manager.ClearTutorialWithInfo(info);
	}

	private static bool RemoveTutorialInfo(csTutorialMasterInfo data)
	{
		csTutorialManager manager = csTutorialManager.GM.TutorialMgr;
		return manager.RemoveTutorialInfoWithData(data);
	}

	/// <summary>
	/// チュートリアル完了通知を送る
	/// </summary>
	public static bool sendMyEndTutorial(SendMyEndTutorialCallbackSuccess evSuccess, SendMyEndTutorialCallbackError evError)
	{
		csTutorialManager manager = csTutorialManager.GM.TutorialMgr;
		manager.evSendMyEndTutorialCallbackSuccess += evSuccess;
		manager.evSendMyEndTutorialCallbackError += evError;
		return manager.sendSavedMyEndTutorial();
	}

	private static void ErrorTutorial(csTutorialMasterInfo info)
	{
		csTutorialManager manager = csTutorialManager.GM.TutorialMgr;
		manager.ErrorTutorialWithInfo(info);
	}

	private void InitWithList (List<csTutorialMasterInfo> list)
	{
		_dic.Clear ();

		var copy = new List<csTutorialMasterInfo> (list);

		for (int i = 0; i < (int)csTutorialMasterInfo.StartType.Max; ++i) {
			var type = (csTutorialMasterInfo.StartType)i;

			var matches = copy.FindAll (x => x.StartTutorialType == type);
			if (0 < matches.Count) {
				_dic.Add (type, matches);
				copy.RemoveAll (x => x.StartTutorialType == type);
			}
		}
	}

	private bool CheckTutorialWithList(csTutorialMasterInfo.StartType type, string typeDetail, TutorialCallback callback)
	{
		if (_loadingTutorialMasterInfo != null)
		{
			return false;
		}

		if (_dic == null || !_dic.ContainsKey (type)) {
			return false;
		}

		var list = _dic [type];
		var match = list.Find (x =>
			(string.IsNullOrEmpty (x.Scene) || x.Scene.Equals (Application.loadedLevelName)) &&
			(string.IsNullOrEmpty (x.TypeDetail) || x.TypeDetail.Equals (typeDetail)));

		if (match != null) {
			_loadingTutorialMasterInfo = match;
			csTutorialManager.GM.DrawLoading ();

			evTutorialCallback = null;
			if (callback != null)
			{
				evTutorialCallback += callback;
			}

			if (C.IsTutorialDebugLog)
			{
				MyDebug.Log("match.Flow = " + match.Flow);
			}

			if (match.Flow == csTutorialMasterInfo.FlowType.Continue)
			{
				if (evTutorialCallback != null)
				{
					evTutorialCallback(match);
				}
			}

			PrepareTutorial(match);

			return true;
		}

		return false;
	}

	public void ClearTutorialWithInfo(csTutorialMasterInfo info)
	{
		_clearActionEachTutorialStepInfo = info;
		sendClearActionEachTutorialStep(info.TutorialMasterId);
	}

	private bool RemoveTutorialInfoWithData(csTutorialMasterInfo data)
	{
		var type = data.StartTutorialType;
		if (_dic.ContainsKey(type))
		{
			List<csTutorialMasterInfo> list = _dic[data.StartTutorialType];
			if (list.Remove(data))
			{
				if (list.Count == 0)
				{
					_dic.Remove(type);
				}

				return true;
			}
		}

		return false;
	}

	public void ErrorTutorialWithInfo(csTutorialMasterInfo info)
	{
		evTutorialCallback = null;

		if (C.IsTutorialDebugLog)
		{
			Debug.Log(info.TutorialMasterId + " is Not Found");
		}
	}

	#region 非静的メソッド
	private void Awake()
	{
		if (_resourceLoadmanager == null)
		{
			initResourceLoadManager();
		}
	}

	private void initResourceLoadManager()
	{
		if (_dataManager == null)
		{
			_dataManager = new csStoryDataManager();
		}
		if (_resourceLoadmanager == null)
		{
			_resourceLoadmanager = gameObject.AddComponent<csStoryResourceLoadManager>();
			_resourceLoadmanager.Init(_dataManager);
			_resourceLoadmanager.evFinished += evFinishResourcesLoad;
		}
	}
	// Use this for initialization
	void Start ()
	{
		if (C.IsTutorialDebugLog)
		{
			MyDebug.Log("--- 以下のチュートリアル通知が実装されてないよ ---");
			MyDebug.Log(csTutorialMasterInfo.StartType.Item.ToString());
			MyDebug.Log("--- ーーーーーーーーーーーーーーーーーーーー ---");
		}
	}

	void OnDestroy()
	{
		_dataManager = null;
		_resourceLoadmanager.evFinished -= evFinishResourcesLoad;
		_resourceLoadmanager = null;
	}

	private void saveEndTutorial(string[] ids)
	{
		if (0 < ids.Length)
		{
			string strTutorialIds = String.Join(":", ids);
			
			string oldStrTutorialIds = csFileManager.readFile("tt.ztx");
			if (!string.IsNullOrEmpty(oldStrTutorialIds))
			{
				oldStrTutorialIds = oldStrTutorialIds + ":" + strTutorialIds;
			}
			else
			{
				oldStrTutorialIds = strTutorialIds;
			}
			
			csFileManager.writeFile("tt.ztx", oldStrTutorialIds);
		}
	}

	private void resetEndTutorial()
	{
		csFileManager.writeFile("tt.ztx", string.Empty);
	}

	// チュートリアル演出準備開始
	private void PrepareTutorial(csTutorialMasterInfo info)
	{
		_loadingTutorialMasterInfo = info;

		if (C.IsTutorialDebugLog)
		{
			MyDebug.Log("match tuto!! type:" + info.StartTutorialType + ",scene:" + info.Scene + ", typeDetail:" + info.TypeDetail);
		}

		List<SceneData> scenario;
		scenario = csTutorialManager.GM.StrMgr.TutorialData.getScenario(info.TutorialMasterId);

		List<SceneData.SpriteData> dataSprites = new List<SceneData.SpriteData>();
		foreach (var f in scenario)
		{
			dataSprites.AddRange(f.bg);
			dataSprites.AddRange(f.img);
			dataSprites.AddRange(f.ef_cg);
			dataSprites.AddRange(f.ef_bg);
			dataSprites.AddRange(f.heroine);
			dataSprites.AddRange(f.ef_f);
			dataSprites.AddRange(f.btn);
		}

		_sceneDataList = scenario;

		GameObject atlasRoot = csAssistFunc.GetNewObject(GameObject.FindWithTag("MainRoot"), "Atlases");
		_resourceLoadmanager.AtlasTarget = atlasRoot;

		_resourceLoadmanager.startLoad(dataSprites, false, "tuto");
	}

	public void sendBtnEvent(string key)
	{
		csTutorialManager.GM.sendRegistedEvent(key);
	}

	// リソースロード終了
	private void evFinishResourcesLoad(string key)
	{
		csTutorialManager.GM.StopLoading();

		if (C.IsTutorialDebugLog)
		{
			MyDebug.Log("evFinishResourcesLoad");
		}

		if (_sceneDataList.Count == 0)
		{
			_dataManager.Unload(null, true);
			Destroy(_resourceLoadmanager.AtlasTarget);
			ErrorTutorial(_loadingTutorialMasterInfo);
			_loadingTutorialMasterInfo = null;
			return;
		}

		var mainRoot = GameObject.FindWithTag("MainRoot");
		// パネルのセット
		csTutorial tutorialComp = csTutorial.GetTutorialWithInfo(mainRoot, this, _dataManager, _sceneDataList);
		tutorialComp.evTutorialEnd += evTutorialEnd;
		_resourceLoadmanager.AtlasTarget.transform.parent = tutorialComp.gameObject.transform;
	}

	private void evTutorialEnd(csTutorial tutorial)
	{
		_dataManager.Unload(null, true);
		csTutorialMasterInfo info = _loadingTutorialMasterInfo;
		_loadingTutorialMasterInfo = null;
		ClearTutorial(info);
	}

	/// <summary>
	/// サーバーにチュートリアル完了通知を送る
	/// </summary>
	private bool sendSavedMyEndTutorial()
	{
		string strTutorialIds = csFileManager.readFile("tt.ztx");
		if (!string.IsNullOrEmpty(strTutorialIds))
		{
			string[] ids = { "tutorial_master_ids", strTutorialIds };
			csNetManager netMgr = csTutorialManager.GM.NetMgr;
			netMgr.SendPacket(ids, csNetManager.Url_Type.MyEndTutorial, this.gameObject, receiveData, receiveErrorData);
			return true;          
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// サーバーにクリアアクションのチュートリアル完了通知を送る
	/// </summary>
	private void sendClearActionEachTutorialStep(string tutorialMasterId)
	{
		string[] id = { "tutorial_master_id", tutorialMasterId};
		csNetManager netMgr = csTutorialManager.GM.NetMgr;
		netMgr.SendPacket(id, csNetManager.Url_Type.TutorialClearActionEachTutorialStep, this.gameObject, receiveData);
	}

	/// <summary>
	/// 受信コールバック
	/// </summary>
	/// <param name="type">受信URLTYPE</param>
	/// <param name="jsonStr">Json文字列</param>
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) 
	{
		if (jsonStr == null || jsonStr.Equals (string.Empty)) {
			#if UNITY_EDITOR
			MyDebug.Log("tutorial error data.");
			#endif
			if (evSendMyEndTutorialCallbackError != null)
			{
				evSendMyEndTutorialCallbackError();
			}
			
			evSendMyEndTutorialCallbackSuccess = null;
			evSendMyEndTutorialCallbackError = null;
			
			return false;
		}
		
		var json = new JSONObject(jsonStr);

		if (jsoUtil.jsoResultCheck(json))
		{
			switch (type) {
			case csNetManager.Url_Type.MyEndTutorial:
				{
					resetEndTutorial();
					var str_ids = jsoUtil.jsoStringRead(json, "res_data", "tutorial_master_ids");
					string[] ids = str_ids.Split(':');
					if (evSendMyEndTutorialCallbackSuccess != null)
					{
						evSendMyEndTutorialCallbackSuccess(ids);
					}
				}
				break;
			case csNetManager.Url_Type.TutorialClearActionEachTutorialStep:
				{
					string hp = jsoUtil.jsoStringRead(json, "res_data", "hp");
					string coin = jsoUtil.jsoStringRead(json, "res_data", "coin");
					string free_coin = jsoUtil.jsoStringRead(json, "res_data", "free_coin");
					string update_time = jsoUtil.jsoStringRead(json, "res_data", "ticket_update_time");
					string update_max_time = jsoUtil.jsoStringRead(json, "res_data", "ticket_update_max_time");
					GM.GameInfo.StatusInfo.HP = csAssistFunc.ToInt(hp);
					GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = update_time;
					GM.GameInfo.StatusInfo.Coin = csAssistFunc.ToInt(coin) + csAssistFunc.ToInt(free_coin);
					GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = update_max_time;
					csGameManager.jsoParsingUserItems(json);

					RemoveTutorialInfo(_clearActionEachTutorialStepInfo);

					string[] tutorialMasterIds = { _clearActionEachTutorialStepInfo.TutorialMasterId };
					saveEndTutorial(tutorialMasterIds);

					if (_clearActionEachTutorialStepInfo.Flow == csTutorialMasterInfo.FlowType.First && evTutorialCallback != null)
					{
						evTutorialCallback(_clearActionEachTutorialStepInfo);
					}
					evTutorialCallback = null;
					
					foreach(string id in tutorialMasterIds)
					{
						csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.FinishTutorial, id);
					}

					_clearActionEachTutorialStepInfo = null;
				}
				break;
			}
		}
		else
		{
			#if UNITY_EDITOR
			MyDebug.Log("tutorial error data.");
			#endif
		}
		
		evSendMyEndTutorialCallbackSuccess = null;
		evSendMyEndTutorialCallbackError = null;
		
		return true;
	}

	/// <summary>
	/// エラー受信コールバック
	/// </summary>
	/// <param name="type">受信URLTYPE</param>
	private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr) 
	{
		#if UNITY_EDITOR
		MyDebug.Log("tutorial error data.");
		#endif
		if (evSendMyEndTutorialCallbackError != null)
		{
			evSendMyEndTutorialCallbackError();
		}
		
		evSendMyEndTutorialCallbackSuccess = null;
		evSendMyEndTutorialCallbackError = null;
		
		return true;
	}
	#endregion

}
