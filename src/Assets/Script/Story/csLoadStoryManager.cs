using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class csLoadStoryManager : MonoBehaviour
{
	#region inspector setting
	public delegate void ProcessName(string name);
	public event ProcessName evProcessName = null;

	public delegate void ProcessPersent(string per);
	public event ProcessPersent evProcessPersent = null;

	public delegate void ProcessMemory(string heapSize);
	public event ProcessMemory evProcessMemory = null;

	[SerializeField]
	private csDownloadManager _downloadManager;
	#endregion

	#region privateVariable
	private const string TAG_RESDATA = "res_data";
	private const string L_ZMG_EXTENSION = ".zmg";

	private csStoryDatas _storyDatas;
	private csStoryDataManager _dataManager;
	private csNetManager _netManager;
	private csStoryResourceLoadManager _resourceLoadmanager;
	#endregion

	#region public method

	#region instance
	private void Awake()
	{
		if (this._resourceLoadmanager == null)
		{
			this.initResourceLoadManager();
		}
	}
	#endregion

	private void initResourceLoadManager()
	{
		if (this._resourceLoadmanager == null)
		{
			this._resourceLoadmanager = this.gameObject.AddComponent<csStoryResourceLoadManager>();
			this._resourceLoadmanager.evFinished += evFinishResourcesLoad;
			this._resourceLoadmanager.evProgress += evProgressResourceLoad;
		}
	}

	public void Init(csStoryDataManager dataManager, csStoryDatas storyDatas)
	{
		this._lastScenario = null;
		this._dataManager = dataManager;
		this._storyDatas = storyDatas;

		if (this._resourceLoadmanager == null)
		{
			this.initResourceLoadManager();
		}

		this._resourceLoadmanager.Init(this._dataManager);
	}


	private void OnDestroy()
	{
		if (_downloadManager != null)
		{
			_downloadManager.stopAllDownload();
		}
		this._dataManager = null;
		this._storyDatas = null;
		this._resourceLoadmanager.evFinished -= evFinishResourcesLoad;
		this._resourceLoadmanager.evProgress -= evProgressResourceLoad;
		this._resourceLoadmanager = null;
	}


	[HideInInspector]
	public bool isLoading = false;
	public void LoadScenario(string[] param, csNetManager.Url_Type type, GameObject target, string messageFunc, bool isDifferenceLoad)
	{
		this.isLoading = true;
		if (evProcessName != null) evProcessName(C.GM().GetLocalStringFromXML("LT000009"));
		if (evProcessMemory != null) evProcessMemory((Profiler.usedHeapSize / 1048576).ToString());

		if (C.IsCompareStoryJSon)
		{
			this._lastScenario = LoadLastScenario();
		}

		if (this._netManager == null)
		{
			this._netManager = csGameManager.ShareInstance<csGameManager>().NetMgr;
		}

		this._objCallBack = target;
		this._messageCallBack = messageFunc;
		this._isDifferenceLoad = isDifferenceLoad;
		this._netManager.SendPacket(param, type, this.gameObject, receiveData);
	}

	private IEnumerator afterDownloadImageCheck(JSONObject jso)
	{
		yield return new WaitForSeconds(0.1f);

		if (_downloadManager.checkHaveDownloadCount())
		{
			StartCoroutine(afterDownloadImageCheck(jso));
			yield break;
		}
		//ダウンロード終わり 終わり
		StartCoroutine(delayAfterDownloadStart(jso));
		StartCoroutine(LoadImages());
		yield break;
	}

	/// <summary>
	/// データ受信後処理
	/// </summary>
	/// <param name="type"> 通信先タイプ(現在は1タイプのみ)</param>
	/// <param name="jsonStr">受信データ(JSONobjectをsting化したもの)</param>
	/// <returns> 正常にJSON解析を終えたか </returns>
	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		if (jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}

		if (C.IsShowStoryDataManagerDebugLog)
		{
			SceneData.dataManager = this._dataManager;
		}
		JSONObject jso = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(jso))
		{
			//次に進むまでの時間を保存。
			string nextHPRecoverTimeBf = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "ticket_update_time");
			C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoverTimeBf;

			if (C.IsCompareStoryJSon)
			{
				JSONObject lastJSON = string.IsNullOrEmpty(this._lastScenario) ? null : new JSONObject(this._lastScenario);
				jso = ScenarioUpdateCheck(jso, lastJSON);

				if ((object)jso != (object)lastJSON)
				{
					this._lastScenario = jsonStr;
				}
			}


			if (_downloadManager == null)
			{
				_downloadManager = this.gameObject.AddComponent<csDownloadManager>();
				_downloadManager.IsDownloadOnly = true;
				_downloadManager.IsSameFileOK = false;		//同一ファイルは読み込まない
				_downloadManager.IsRetryMode = true;
			}

			_storyDatas.clearData();
			switch (type)
			{
				case csNetManager.Url_Type.STGetScenario:
				case csNetManager.Url_Type.STGetSiori:
				case csNetManager.Url_Type.TestGetScenario:
					this.parsingMainStory(jso);
					break;

				default:
					break;
			}
		}
		else
		{
			switch (type)
			{
				case csNetManager.Url_Type.STGetScenario:
					//応急処置。失敗した場合はHPが足りなかったみたいだから、とりあえずホームにかえるようにした					

					csPopup.showPopupOK(string.Empty, csGameManager.GetLocalString("ER000006"), csGameManager.GetLocalString("ER000007"), delegate(string key)
					{
						C.GM().MoveSceneHome();
					});

					this.parsingMainStory(jso);
					break;
				default:
					break;
			}
		}
		if (C.IsShowStoryDataManagerDebugLog)
		{
			SceneData.dataManager = null;
		}

		//Http_Status_Code.OK のみデータ解析＠現在は常に解析するように。タイムアウトなどを再度、リクエストすると新たなユニークIDを発行し（価値観データなど使用不可になるなど）不具合招かないようにするため。
		return true;

	}

	private IEnumerator LoadImages()
	{
		yield return null;

		C.GM().StopLoading();
		loadNewVersion();
	}
	private void evFinishedLoad(string name, UnityEngine.Texture tex)
	{

		if (tex == null)
		{
			MyDebug.Log("LoadStoryManager LoadFailImage = " + name);
		}
		if (name == null) MyDebug.Log("LoadStoryManager LoadFailImage image name NULL");

		if (this._dataManager == null)
		{
			Debug.Log("_dataManager NULL ??? ");
			this._loaddingAscyncFlag = false;
			return;
		}
		this._dataManager.setTexDatas(name, tex);
		this._loaddingAscyncFlag = false;
	}

	private void loadFile(string name)
	{

		csGameManager gameManager = csGameManager.ShareInstance<csGameManager>();
		if (!string.IsNullOrEmpty(name) && !this._dataManager.isHaveTexData(name))
		{
			string filename = csAssistFunc.ConvertAssetBundleImageToFilename(name);
			string folder = csAssistFunc.ConvertAssetBundleImageToPath(name);

			string platform = (Application.platform == RuntimePlatform.Android) ? "Android/" : "iOS/";

			ResourcesLoadFromLocal loader = this.gameObject.AddComponent<ResourcesLoadFromLocal>();
#if UNITY_ANDROID && CS_ANDROID
			loader.LoadFromAssetbundleSingleImage(ResourcesLoadFromLocal.pathForDocumentsFile(folder), filename, name, new ResourcesLoadFromLocal.FinishNameImageLoad(evFinishedLoad));		//一枚のファイル
#else
				loader.LoadFromAssetbundleSingleImage(ResourcesLoadFromLocal.pathForDocumentsFile(folder), filename + ".unity3d", name, new ResourcesLoadFromLocal.FinishNameImageLoad(evFinishedLoad));		//一枚のファイル
#endif
		}
		else
		{
			this._loaddingAscyncFlag = false;
		}
	}

	/// <summary>
	/// 画像を解析。画像が存在していない場合はダウンロードを開始するように&ダウロード終了後
	/// </summary>
	/// <param name="jso">Jso</param>
	private void loadImageCheckProc(JSONObject jso)
	{
		this.loadImageCheckProc(jso, false);
	}
	private void loadImageCheckProc(JSONObject jso, bool needCheck)
	{
		this.loadImageCheckProc(jso, needCheck, false);
	}

	private void loadImageCheckProc(JSONObject jso, bool needCheck, bool isFirstStory)
	{
		C.GM().DrawLoading();
		int num = 0;

		//ダウンロード版はゲーム起動時または画像セットを持っていない場合
		//更新版は常に＝＞画像セットは常に更新するため(if (!this._isDifferenceLoad)で囲う)
		if (C.IsBGDownloadEveryTime && needCheck)
		{
			//数値は全て固定になる

			if (!isFirstStory)
			{
				num = jsoUtil.jsoIntRead(jso, "res_data", "pres_sce_img_cnt");

				for (int i = 0; i < num; i++)
				{
					string bgUrl = jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_url");
					int verInt = jsoUtil.jsoIntRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_ver");
					string name = jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_name");

					string path = jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_path") + "/";
					string ex = "." + jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_type");

					csStoryImageInfo fileInfo = new csStoryImageInfo(bgUrl, path, name, verInt, ex);
					this._downloadManager.addDownloadStoryTexture(fileInfo.Url, fileInfo.Path, fileInfo.FilenameWithEx, fileInfo.Version, (int)C.kSC_WIDTH, (int)C.kSC_HEIGHT, this.gameObject, null);
				}
			}

			this.StopAllCoroutines();
			if (_downloadManager.checkHaveDownloadCount())
			{
				StartCoroutine(afterDownloadImageCheck(jso));
			}
			else
			{
				this.StartCoroutine(delayAfterDownloadStart(jso));
				StartCoroutine(LoadImages());
			}
		}
		else
		{
			//読み込んだシナリオから画像を読み込む
			this.StopAllCoroutines();
			StartCoroutine(LoadImages());
		}
	}


	private IEnumerator delayAfterDownloadStart(JSONObject jso)
	{
		yield return null;
		//画像セット
		int cnt = jsoUtil.jsoIntRead(jso, "res_data", "next_sce_img_cnt");

		for (int i = 0; i < cnt; i++)
		{
			string url = jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img", i, "next_sce_img_url");
			int version = jsoUtil.jsoIntRead(jso, "res_data", "next_sce_img", i, "next_sce_img_ver");
			string imaName = jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img", i, "next_sce_img_name");

			string path = jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img", i, "next_sce_img_path") + "/";
			string ex = "." + jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img", i, "next_sce_img_type");

			csStoryImageInfo fileInfo = new csStoryImageInfo(url, path, imaName, version, ex);
			this._storyDatas.addData(fileInfo);
		}
	}


	#endregion

	#region private method
	private IEnumerator parsingProcMainStory(JSONObject jso)
	{
		yield return null;
		C.GM().DrawLoading();
		yield return null;

		//キャラクターHPの取得
		string hp = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "hp");
		string nextHPRecoverTime = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "ticket_update_time");
		string maxHPRecoverTime = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "ticket_update_max_time");
		C.GM().GameInfo.StatusInfo.HP = hp.ToInt();
		C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoverTime;
		C.GM().GameInfo.StatusInfo.FullHPRecoveryDateTime = maxHPRecoverTime;
		
		csGameManager.jsoParsingSenarioDefaultInfo(jso);


		//クレストの枚数
		C.GM().GameInfo.CurrentStoryInfo.NeedHPTicket = 0;

		string stageTitle = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "stage_title");
		string stageSubTitle = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "stage_sub_title");
		string sceneMasterId = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "sce_master_id");
		string sceneSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "scene_sub_title");
		bool stageEdFlag = jsoUtil.jsoIntRead(jso, TAG_RESDATA, "stage_ed_flag") == 1;
		bool sceneEdFlag = jsoUtil.jsoIntRead(jso, TAG_RESDATA, "scene_ed_flag") == 1;
		bool routeEdFlag = jsoUtil.jsoIntRead(jso, TAG_RESDATA, "route_ed_flag") == 1;
		string edType = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "ed_type");
		bool firstBadEndFlag = jsoUtil.jsoIntRead(jso, TAG_RESDATA, "first_bad_end") == 1;

		string sioriIdx = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "siori_temp_info", 0, "siori_idx");
		string sioriSelectedInfo = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "siori_temp_info", 0, "siori_selection_info");
		string sioriSelectedLinks = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "siori_temp_info", 0, "siori_selection_link");

		csStoryDatasDetect storyDatasDetect = this._storyDatas as csStoryDatasDetect;
		storyDatasDetect.clearData();


        string detectId = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "detect_id");
        string suspectId = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "suspect_id");
        string decisionId = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "decision_id");
        string groupId = jsoUtil.jsoStringRead(jso, TAG_RESDATA, "sce_group_id");

		storyDatasDetect.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle,
            stageEdFlag, sceneEdFlag, routeEdFlag, edType, firstBadEndFlag, groupId, detectId, suspectId, decisionId);

        string strSuspect = "suspect";
        int suspectCnt = jsoUtil.jsoIntRead(jso, "res_data", "suspect_cnt");
        for (int i = 0; i < suspectCnt; i++)
        {
            string suspectPersnalId = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "suspect_id");
            string charNo = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "char_no");
            string relationship = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "relationship");
            string pt = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "pt");
            string hint = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "hint");
            string link = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link");
            string linkOver = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link_over");
            string linkMax = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link_max");
            string playCnt = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "");

            SuspectData addData = new SuspectData(suspectPersnalId, charNo, relationship, pt, hint, link, playCnt);
            storyDatasDetect.addSuspectData(addData);
        }

        string strSuspectMaster = "suspect_master";
        int suspectMasterCnt = jsoUtil.jsoIntRead(jso, "res_data", "suspect_master_cnt");
        for (int i = 0; i < suspectMasterCnt; i++)
        {
            string suspect_id = jsoUtil.jsoStringRead(jso, "res_data", strSuspectMaster, i, "suspect_id");
            string limit = jsoUtil.jsoStringRead(jso, "res_data", strSuspectMaster, i, "limit");
            string linkDicision = jsoUtil.jsoStringRead(jso, "res_data", strSuspectMaster, i, "link_dicision");

            SuspectMasterData addData = new SuspectMasterData(suspect_id, limit, linkDicision);
            storyDatasDetect.addSuspectMasterData(addData);
        }



        SioriDataDetect sioridata = this._storyDatas.getSioriData<SioriDataDetect>();
		sioridata.setSioriData(sioriIdx, sioriSelectedInfo, sioriSelectedLinks);
		yield return null;

		//シナリオ書き出し
		int cnt = 0;
		const string TAG_ASSET_SCENARIO = "res_data";
		cnt = jsoUtil.jsoIntRead(jso, "res_data", "scenario_cnt");

		int selectCnt = 0;
		selectCnt = jsoUtil.jsoIntRead(jso, "res_data", "select_cnt");

		int selectedCnt = 0;
		selectedCnt = jsoUtil.jsoIntRead(jso, "res_data", "selected_cnt");
		if (C.IsShowStoryDebugLog)
		{
			MyDebug.Log("cnt" + cnt);
		}

		for (int i = 0; i < selectCnt; i++)
		{
			string localId = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "selects", i, "choice_local_id");
			string masterId = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "selects", i, "choice_info_master_id");
			string link = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "selects", i, "link");
            
            string text = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "selects", i, "choice_text");
            string type = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "selects", i, "expression_type");

            SelectData data = new SelectData();
			data.localId = localId;
			data.masterId = masterId;
			data.link = link;
            data.text = text;
            data.type = type;
			this._storyDatas.addData(data);
		}
		yield return null;

		for (int i = 0; i < selectedCnt; i++)
		{
			string localId = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "selecteds", i, "choice_local_id");
			string link = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "selecteds", i, "small_id");

			SelectedData data = new SelectedData();
			data.localId = localId;
			data.link = link;
			this._storyDatas.addData(data);
		}
		yield return null;


		bool isEnableSceData = true;

		this._storyDatas.ListUsedPosKey.Clear();
		for (int i = 0; i < cnt; i++)
		{
			int idx = jsoUtil.jsoIntRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "idx");
			string small_id = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "small_id");
			string page = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "page");
			string actionId = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "action_id");
			string link = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "link");
			string content = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "content");
			string mouth_frame = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "mouth_frame");
			string animation = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "animation");
			string sound = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "sound");
            string bgm = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "bgm");

			bool vib = jsoUtil.jsoIntRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "vib") == 1;
			int u_char_no = jsoUtil.jsoIntRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "u_char_no");
			int u_char_no2 = jsoUtil.jsoIntRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "u_char_no2");
			int u_img_no = jsoUtil.jsoIntRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "u_img_no");
			string heroine = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "heroine");


			string[] btn = new string[1];
			string[] btn_p = new string[1];
			for (int j = 1, k = 0; k < 1; k++, j++)
			{
				btn[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"btn" + j);
				btn_p[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"btn" + j + "_p");
			}
			string[] ef_f = new string[3];
			string[] ef_f_p = new string[3];
			for (int j = 1, k = 0; k < 3; k++, j++)
			{
				ef_f[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"ef_f" + j);
				ef_f_p[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"ef_f" + j + "_p");
			}

			string[] ef_cg = new string[4];
			string[] ef_cg_p = new string[4];
			for (int j = 1, k = 0; k < 4; k++, j++)
			{
				ef_cg[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"ef_cg" + j);
				ef_cg_p[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"ef_cg" + j + "_p");
			}

			string[] ef_bg = new string[2];
			string[] ef_bg_p = new string[2];
			for (int j = 1, k = 0; k < 2; k++, j++)
			{
				ef_bg[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"ef_bg" + j);
				ef_bg_p[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"ef_bg" + j + "_p");
			}

			string[] bg = new string[2];
			string[] bg_p = new string[2];
			for (int j = 1, k = 0; k < 2; k++, j++)
			{
				bg[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"bg" + j);
				bg_p[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"bg" + j + "_p");
			}

			string[] imgs = new string[7];
			string[] imgPos = new string[7];
			for (int j = 1, k = 0; k < 7; k++, j++)
			{
				imgs[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"img" + j);
				imgPos[k] = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, 
					"img" + j + "_p");
			}

			byte controller = jsoUtil.jsoByteRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "controller");
			string cam = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "cam");
			byte frame = jsoUtil.jsoByteRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "frame");
			string framePosition = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "frame_position");
			byte fontsize = jsoUtil.jsoByteRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "fontsize");
			string priority = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "priority");
			string alpha = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "alpha");
			string translate = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "translate");
			string dof = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "dof");
			string shader = jsoUtil.jsoStringRead(jso, TAG_ASSET_SCENARIO, "scenarios", i, "shader");

			if (page.Equals("CS"))
			{
				isEnableSceData = false;
			}
			else if (page.Equals("CE"))
			{
				isEnableSceData = true;
			}
			else
			{
				if (isEnableSceData)
				{

					SceneData sd = new SceneData();
					sd.setData(idx, small_id, page, actionId, link, content, mouth_frame, animation, sound, bgm,vib, u_char_no, u_char_no2, u_img_no, frame, framePosition, controller, cam, fontsize, priority, alpha, translate, dof, shader);

					if (!string.IsNullOrEmpty(heroine))
					{
						sd.heroine[0] = new SceneData.SpriteData();
						sd.heroine[0].Init(heroine, string.Empty);
					}
					else
					{
						sd.heroine[0] = null;
					}

					setSceneData(btn, btn_p, ref sd.btn, SceneData.SpriteData.SpriteType.BTN, 1);
					setSceneData(ef_f, ef_f_p, ref sd.ef_f, SceneData.SpriteData.SpriteType.EFFECT_F, 3);
					setSceneData(ef_cg, ef_cg_p, ref sd.ef_cg, SceneData.SpriteData.SpriteType.EFFECT_CG, 4);


					setSceneDataImg(imgs, imgPos, ref sd.img, 7);
					setSceneData(ef_bg, ef_bg_p, ref sd.ef_bg, SceneData.SpriteData.SpriteType.EFFECT_BG, 2);
					setSceneData(bg, bg_p, ref sd.bg, SceneData.SpriteData.SpriteType.BG, 2);

					checkUsedPosition(btn, btn_p, this._storyDatas.ListUsedPosKey);
					checkUsedPosition(ef_f, ef_f_p, this._storyDatas.ListUsedPosKey);
					checkUsedPosition(ef_cg, ef_cg_p, this._storyDatas.ListUsedPosKey);
					checkUsedPosition(imgs, imgPos, this._storyDatas.ListUsedPosKey);
					checkUsedPosition(ef_bg, ef_bg_p, this._storyDatas.ListUsedPosKey);
					checkUsedPosition(bg, bg_p, this._storyDatas.ListUsedPosKey);

					this._storyDatas.addData(sd);
				}

				if (i % 20 == 0)
				{
					yield return null;
				}
			}
		}
		this.loadImageCheckProc(jso, true);

		C.GM().StopLoading();
	}
	/// <summary>
	/// メインのもの以外で最初のシナリオの読み込みに耐える量もしくは、
	/// もしくはスクリプトの中身そのものにおいて文字化け対応などでストーリーでの初期設定が必要なくくりの 全般のはここに飛んでくる
	/// </summary>
	/// <param name="jso">Jso.</param>
	private void parsingMainStory(JSONObject jso)
	{
		//ほぼこのStartCoroutineに行く、逐一読み込みがゆえに
		this.StartCoroutine(parsingProcMainStory(jso));
	}


    public static void setSceneDataImg(string[] strKey, string[] strPosKey, ref SceneData.SpriteData[] data, int cnt)
    {
        for (int i = 0; i < cnt; i++)
        {
            if (string.IsNullOrEmpty(strKey[i]) && string.IsNullOrEmpty(strPosKey[i]))
            {
                data[i] = null;
            }
            else
            {
                data[i] = new SceneData.SpriteData();
                data[i].Init(strKey[i], strPosKey[i]);
            }
        }
    }
	public static void setSceneData(string[] strKey, string[] strPosKey, ref SceneData.SpriteData[] data, SceneData.SpriteData.SpriteType t, int cnt)
	{
		for(int i = 0; i < cnt; i++)
		{
			if( string.IsNullOrEmpty(strKey[i]) && string.IsNullOrEmpty(strPosKey[i]))
			{
				data[i] = null;
			}
			else
			{
				data[i] = new SceneData.SpriteData();
				data[i].Init(strKey[i], t, strPosKey[i]);
			}
		}
	}
	public static void checkUsedPosition(string[] imgNames, string[] positions, List<string> listPos)
	{
		checkUsedPosition(positions, listPos);				//場所にある高校位置を
		checkUsedPositionFromFormat(imgNames, listPos);					//画像フォーマットから得た高校位置
	}
	public static void checkUsedPosition(string[] positions, List<string> listPos)
	{
		foreach (string objKey in positions)
		{
			if (!string.IsNullOrEmpty(objKey))
			{
				//画像の位置情報が指定されていたらそこから取ってくる。
				string s = null;
				{
					if(objKey.IndexOf("(") >= 0)
					{
						s = objKey.Substring(0, objKey.IndexOf("("));
					}
					else
					{
						s = objKey;
					}
				}

				if (s != null && !listPos.Contains(s))
				{
					listPos.Add(s);
				}
			}
		}
	}
	public static void checkUsedPositionFromFormat(string[] imgNames, List<string> listPos)
	{
		for(int i = 0; i < imgNames.Length; i++)
		{
			if (!string.IsNullOrEmpty(imgNames[i]))
			{
				//画像の位置情報が指定されていたらそこから取ってくる。
				string s = null;
				string[] arrName = imgNames[i].Split(':');
				
				if(arrName.Length > 1)
				{
					int arrNameLastIdx = arrName.Length - 1;
					int arrIgnoreCountIdx = arrName.Length - 2;
					
					if(arrName[0].Equals("I"))
					{
						s = arrName[arrNameLastIdx];
					}
					else if(arrName.Length == 5)
					{
						s = arrName[arrIgnoreCountIdx];
					}
					else if(arrName.Length == 6)
					{
						s = arrName[arrIgnoreCountIdx];
					}
					else
					{
						s = arrName[arrNameLastIdx];
					}
				}
				
				if (s != null && !listPos.Contains(s))
				{
					listPos.Add(s);
				}
			}
		}
	}

	private bool loadZMGTexture(string folder, string filename)
	{
		if (this._dataManager.isHaveTexData(filename))
		{
			return true;
		}
		string path = ResourcesLoadFromLocal.pathForDocumentsFile(folder + filename + L_ZMG_EXTENSION);
		UnityEngine.Texture tex = ResourcesLoadFromLocal.loadTextureFromZmgFile(path);

		if (tex != null)
		{
			this._dataManager.setTexDatas(filename, tex);
			return true;
		}
		return false;
	}

	//新しい読み込みの仕方
	private void loadNewVersion()
	{
		this.evFinishResourcesLoad(string.Empty);
		return;
	}

	private void evProgressResourceLoad(int percent)
	{
		if (evProcessPersent != null) evProcessPersent(C.GM()
			.GetLocalStringFromXML("LT000012").Replace("@d", percent.ToString()));
		if (evProcessMemory != null) evProcessMemory((Profiler.usedHeapSize / 1048576).ToString());
	}
	private void evFinishResourcesLoad(string key)
	{
		this.isLoading = false;
		if (evProcessName != null) evProcessName(C.GM().GetLocalStringFromXML("LT000011"));

		this.DoFinishCall();
	}

	private void DoFinishCall()
	{
		//処理が終わったら保存
		SaveLastScenario(_lastScenario);

		this._objCallBack.SendMessage(this._messageCallBack);
	}


	#region JSON比較チェック

	private static JSONObject ScenarioUpdateCheck(JSONObject dlJSON, JSONObject lastJSON)
	{
		if (lastJSON == null)
		{
			return dlJSON;
		}

		const string TAG_SCENARIOS = "scenarios";
		string lastScenariosJSON = jsoUtil.jsoStringRead(lastJSON, TAG_RESDATA, TAG_SCENARIOS);
		string dlScenariosJSON = jsoUtil.jsoStringRead(dlJSON, TAG_RESDATA, TAG_SCENARIOS);

		//本来の数値が入ってきてしまっていたらリターン
		if (lastScenariosJSON.Equals(dlScenariosJSON))
		{
			return dlJSON;
		}

		csStorySaveManager.delete();
		return dlJSON;
	}

	private string LoadLastScenario()
	{
		string path = ResourcesLoadFromLocal.pathForDocumentsFile("cs.ztx");
		if (File.Exists(path))
		{
			string txt = File.ReadAllText(path);
			byte[] data = Convert.FromBase64String(txt);
			txt = System.Text.Encoding.UTF8.GetString(data);
			return txt;
		}
		return null;
	}

	private void SaveLastScenario(string text)
	{
		if (!string.IsNullOrEmpty(text))
		{
			string path = ResourcesLoadFromLocal.pathForDocumentsFile("cs.ztx");

			byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
			text = Convert.ToBase64String(data);

			try
			{
				File.WriteAllText(path, text);
			}
			catch (Exception e)
			{
				GameHandler.exceptionQuitFromFileIO(e);
			}
		}
	}


	private string _lastScenario;
	#endregion

	private bool _loaddingAscyncFlag = false;

	private GameObject _objCallBack;
	private string _messageCallBack;
	private bool _isDifferenceLoad = false;
	#endregion
}
