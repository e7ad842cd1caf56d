/*
 * Fetches a story's scenario data and then hands it to the scene that plays it. Awake reads
 * csLoadStorySwapData for the story type, ids and HP-ticket values, routes the loader's progress
 * events to the page, and gives the loader the shared data manager and story data. Start waits one
 * frame, then Init picks the request for the story type; the loader is passed the method name
 * "CompleteLoad" to call on this object when it is done. CompleteLoad fades out, then either shows
 * a no-data popup that leads back to the previous scene or passes the loaded data on in
 * csStorySwapData. The static helpers build request parameters as alternating key and value
 * strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csLoadStory : csSceneBase
{
	/// <summary>
	/// These values are copied from the swap data in Awake and keep their defaults when there is
	/// none.
	/// </summary>
	private string _sceMasterId = string.Empty;
	private string _sioriNo = string.Empty;
	private StoryType _storyType;
	private bool _isUsedHPTicket;
	private int _usedHp;
	private bool _isHead;
	[SerializeField] private csLoadStoryManager _loadStoryManager;
	/// <summary>
	/// The same manager and story data instances go to the loader in Awake and are later passed on
	/// to the story scene in CompleteLoad.
	/// </summary>
	private csStoryDataManager _dataManager = new csStoryDataManager();
	private csStoryDatas _storyDatas;
	private csLoadStorySwapData _swapData;
	private csLoadStoryPage _loadStoryPage;

	private enum InitType : int {
		None = 0
	,	MoneyReadyPage = 1
	}

	protected override void Awake(){
		base.Awake();

		// Created before the GM check, so _storyDatas exists even when Awake returns early.
		_storyDatas = new csStoryDatasDetect();

		if(GM==null) return;
		
		if(ObjectPage != null) 
			_loadStoryPage = ObjectPage.GetComponent<csLoadStoryPage>();
		
		// The three handlers added here are removed in OnDestroy.
		_loadStoryManager.evProcessName += evProcName;
		_loadStoryManager.evProcessPersent += evProcPer;
		_loadStoryManager.evProcessMemory += evProcMem;
		_loadStoryManager.Init( _dataManager, _storyDatas );
		_swapData = GM.CheckSwapData<csLoadStorySwapData>();

		if(_swapData!=null) {
			// The same SceneInitType value sets the story type here and is matched against
			// InitType in the switch below.
			_storyType = (StoryType)_swapData.SceneInitType;
			_sceMasterId = _swapData.SceMasterId;
			_sioriNo = _swapData.SioriNo;
			_isUsedHPTicket = _swapData.IsUsedHPTicket;
			_usedHp = _swapData.UsedHp;
			_isHead = _swapData.IsHead;
		}


		// With no swap data the switch gets None and nothing happens; for MoneyReadyPage the money
		// ready page prefab is loaded only when its swap data is present.
		switch (_swapData != null ? _swapData.SceneInitType : (byte)InitType.None) {
			case (int)InitType.MoneyReadyPage:
				if (_swapData.MoneyReadySwapData != null) {
					csReadyStoryMoneyPage moneyReadyPage = csAssistFunc.LoadTargetProjectPrefab<csReadyStoryMoneyPage>(C.MAINROOT(),"ReadyStory","ReadyStoryMoneyPage");
					moneyReadyPage.Init(_swapData.MoneyReadySwapData);
				}
				break;
		}
	}


	// Use this for initialization
	protected override void Start () {
		base.Start();
		// InitDelay yields one frame, so Init and the scenario request run a frame after Start.
		StartCoroutine(InitDelay());
	}

	/// <summary>
	/// Undoes the subscriptions made in Awake and drops the story data references.
	/// </summary>
	void OnDestroy(){
		_loadStoryManager.evProcessName -= evProcName;
		_loadStoryManager.evProcessPersent -= evProcPer;
		_loadStoryManager.evProcessMemory -= evProcMem;
		_storyDatas = null;
		_dataManager = null;
	}

	IEnumerator InitDelay()
	{
		yield return null;
		Init();
	}

	/// <summary>
	/// MAINSTORY and REMIND send stage id and head flag, SUBSTORY sends type "S", the blur and test
	/// types use the test URL, and MAINSTORY_SIORI sends the siori number; any other type only
	/// logs.
	/// </summary>
	public void Init()
	{
		switch(_storyType)
		{
			case StoryType.MAINSTORY:
			case StoryType.REMIND:
				loadMainStoryDetect( _loadStoryManager, gameObject, "CompleteLoad", true, false, _sceMasterId , _isHead);
				break;
			case StoryType.MAINSTORY_SIORI:
				loadMainSiory(_sioriNo);
				break;
			case StoryType.SUBSTORY:
				loadMainStoryThief( _loadStoryManager, gameObject, "CompleteLoad", true, false, "S", _sceMasterId );
				break;
			case StoryType.BlurStory:
			case StoryType.BlurStory2:
			case StoryType.TESTSTORY:
				// Keys and values alternate; "doubts" and "retry" are both fixed to "N".
				string[] param = {"stage_no",_sceMasterId,"doubts", "N","retry", "N"};
				loadTestStory( _loadStoryManager, param, this.gameObject, "CompleteLoad" );
				break;
			default:
				Debug.Log ("NO STORYTYPE");
				break;
		}
	}

	/// <summary>
	/// Each progress handler passes the loader's text to the page and does nothing when there is no
	/// page component.
	/// </summary>
	void evProcMem( string mem )
	{
		if( _loadStoryPage != null )
		{
			_loadStoryPage.UpdateProcMem(mem);
		}
	}

	void evProcPer( string per )
	{
		if( _loadStoryPage != null )
		{
			_loadStoryPage.UpdateProcPer(per);
		}
	}

	void evProcName( string name )
	{
		if( _loadStoryPage != null )
		{
			_loadStoryPage.UpdateProcName(name);
		}
	}

	/// <summary>
	/// Removes the loader object and story data before returning to the previous scene.
	/// </summary>
	void evError()
	{
		if(_loadStoryManager!=null) Destroy(_loadStoryManager.gameObject);
		if(_storyDatas!=null) _storyDatas = null;
		
		GM.MovePrevScene();
	}

	/// <summary>
	/// The key is ignored; this signature fits the popup callback.
	/// </summary>
	void evErrorPop( string key )
	{
		evError();
	}


	//ロードストーリー TYPE
	public static void loadStory( csLoadStoryManager loadManager, string[] param, GameObject target, string messageFunc )
	{
		loadManager.LoadScenario( param, csNetManager.Url_Type.STGetScenario, target, messageFunc, false );
	}

	//ロードストーリー テスト TYPE
	public static void loadTestStory(csLoadStoryManager loadManager, string[] param, GameObject target, string messageFunc)
	{
		loadManager.LoadScenario( param, csNetManager.Url_Type.TestGetScenario, target, messageFunc, false );
	}

	//泥棒ストーリー作成
	public static string[] getLoadstoryParamThief( bool isCheckImage, string sceType, string sceId )
	{
		// For example, true, "S" and "10" give
		// {"is_check_imgs","Y","sce_type","S","sce_master_id","10"}.
		string[] param = new string[] {"is_check_imgs", isCheckImage?"Y":"N", "sce_type", sceType, "sce_master_id", sceId};
		return param;
	}

	//金ストーリー作成
	public static string[] getLoadstoryParamMoney( bool isCheckImage, string sceneId )
	{
		csStorySaveManager sm = csStorySaveManager.createSaveManager();

		string[] param = new string[] {"is_check_imgs", isCheckImage?"Y":"N", "sce_master_id", sceneId};
		return param;
	}

	public static string[] getLoadstoryParamDetect(bool isCheckImage, string stageId, bool isHead)
	{
		csStorySaveManager sm = csStorySaveManager.createSaveManager();

		// The head flag is sent as "retry": "Y" when isHead is true, otherwise "N".
		string[] param = new string[] {"is_check_imgs", isCheckImage?"Y":"N", 
										"stage_id", stageId,
										"retry", isHead?"Y":"N"
		 							};
		return param;
	}
	
	//泥棒ストーリー ロード
	public static void loadMainStoryThief(csLoadStoryManager loadManager, GameObject target, string messageFunc, bool isCheckImage, bool isDifferenceLoad, string sceType, string sceId  )
	{
		string[] param = getLoadstoryParamThief( isCheckImage, sceType, sceId );
		loadManager.LoadScenario( param, csNetManager.Url_Type.STGetScenario, target, messageFunc, isDifferenceLoad );
	}

	public static void loadMainStoryMoney(csLoadStoryManager loadManager, GameObject target, string messageFunc, bool isCheckImage, bool isDifferenceLoad, string sceId  )
	{
		string[] param = getLoadstoryParamMoney( isCheckImage, sceId );
		loadManager.LoadScenario( param, csNetManager.Url_Type.STGetScenario, target, messageFunc, isDifferenceLoad );
	}

	public static void loadMainStoryDetect( csLoadStoryManager loadManager, GameObject target, string messageFunc, bool isCheckImage, bool isDifferenceLoad, string stageId , bool isHead)
	{
		string[] param = getLoadstoryParamDetect( isCheckImage, stageId, isHead );
		loadManager.LoadScenario( param, csNetManager.Url_Type.STGetScenario, target, messageFunc, isDifferenceLoad );
	}

	//テストストーリー ロード
	public static void loadTestStory(csLoadStoryManager loadManager, GameObject target, string messageFunc, string sceneId )
	{
		string[] param = {"stage_no",sceneId,"doubts", "N","retry", "N"};
		loadTestStory( loadManager, param, target, messageFunc );
	}
	
	//「しおり」ストーリー ロード
	private void loadMainSiory( string sioriNo )
	{
		string[] param = { "siori_no", sioriNo };
		// Siori loads use their own URL type but report completion to the same "CompleteLoad".
		_loadStoryManager.LoadScenario( param, csNetManager.Url_Type.STGetSiori, this.gameObject, "CompleteLoad", false );
	}

	private IEnumerator delayBack()
	{
		// Waits half a second before returning to the previous scene.
		yield return new WaitForSeconds (0.5f);
		GM.MovePrevScene();
	}
	
	/// <summary>
	/// Reached by name through the "CompleteLoad" message passed to the loader; all work runs after
	/// the fade-out finishes.
	/// </summary>
	private void CompleteLoad()
	{
		csMoveSceneAnimation.FadeOutAlpha(delegate(csMoveSceneAnimation anim){
			List<SceneData> list = _storyDatas.getDataList();
			
			// An empty scene list opens an error popup whose callbacks both run evErrorPop and
			// return to the previous scene.
			if(list.Count == 0)
			{
				// info: no data pop.
				csPopup.showPopupOK(string.Empty, "Error", "NO DATA", evErrorPop, evErrorPop, null);
				return;
			}
			//path is storyscene
			switch(_storyType)
			{
				case StoryType.MAINSTORY :
				case StoryType.MAINSTORY_RETRY :
				case StoryType.MAINSTORY_SIORI :
				case StoryType.SUBSTORY :
				case StoryType.REMIND :
				case StoryType.TESTSTORY :
					// Nothing moves without swap data; the new swap data keeps the previous scene
					// and init types together with the loaded data and HP values.
					if(_swapData != null)
					{
						csStorySwapData swapData = new csStorySwapData(_swapData.PrevScene,_swapData.SceneInitType,_swapData.ScenePrevInitType, _dataManager, _storyDatas,_isUsedHPTicket,_usedHp);
						GM.MoveSceneNoStack(csGameManager.SceneState.STORY, swapData);
					}
					break;
				// BlurStory and BlurStory2 go to their own test scenes; types not listed here do
				// nothing after the fade.
				case StoryType.BlurStory :
					if(_swapData != null)
					{
						csStorySwapData swapData = new csStorySwapData(_swapData.PrevScene,_swapData.SceneInitType,_swapData.ScenePrevInitType, _dataManager, _storyDatas,_isUsedHPTicket,_usedHp);
						GM.MoveSceneNoStack(csGameManager.SceneState.TEST_BLUR_STORY, swapData);
					}
					break;
				case StoryType.BlurStory2 :
					if(_swapData != null)
					{
						csStorySwapData swapData = new csStorySwapData(_swapData.PrevScene,_swapData.SceneInitType,_swapData.ScenePrevInitType, _dataManager, _storyDatas,_isUsedHPTicket,_usedHp);
						GM.MoveSceneNoStack(csGameManager.SceneState.TEST_BLUR_STORY2, swapData);
					}
					break;
			}
		});
	}
}
