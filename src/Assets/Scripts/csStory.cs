/*
 * Runs a scripted story scene. Rows of SceneData are stepped through; each row's sprites, text,
 * sound, camera work and animation are drawn, and selection, jump and doubt pages redirect the
 * flow. The nested RowData holds the merged state of the row last loaded plus a cursor into the
 * row list. setPage and setJumpPage move that cursor once a row is shown, UpdateToStoryCoroutine
 * loads the row under it, and playText hands drawing to drawSetting, which Update steps phase by
 * phase. Resource loads are asynchronous and tagged with the kKEY_RES_LOAD keys, so
 * evFinishedLoadRes is what moves drawing forward and reopens input. On a QUIT page the end is
 * reported to the server, and receiveData routes on to ticket checks, result scenes or home.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Story scene controller. Awake wires the collaborators, Start restores a saved position and plays
/// the first row, and Update advances rows while the gating flags declared below allow it.
/// </summary>
public class csStory : csSceneBase {
	/// <summary>
	/// Keys that tag resource load requests. evFinishedLoadRes switches on the key to tell the
	/// first load of a row, the preload of the next row and the image of an inserted doubt-fail row
	/// apart.
	/// </summary>
	private const string kKEY_RES_LOAD_FIRSTTIME = "storyFirst";
	private const string kKEY_RES_LOAD_UPDATE = "storyUpdate";
	/// <summary>
	/// Public, and also referenced from RowData.setAddDataForDoubtFailData when it asks the loader
	/// for the image of an inserted row.
	/// </summary>
	public const string kKEY_RES_LOAD_DOUBTS = "storyDoubts";

	/// <summary>
	/// Created in loadStory from a prefab when nothing is assigned; later reloads reuse it and only
	/// replace the next scene id.
	/// </summary>
	[SerializeField] private csReloadStoryManager _reloadStory = null;
	/// <summary>
	/// When set, evCompleteLoad destroys its GameObject and calls OnUpdateToStory again one frame
	/// later.
	/// </summary>
	[SerializeField] private csReadyStoryMoneyPage _moneyReload = null;

	/// <summary>
	/// Background downloader for the after-download image list. It is created on first use in
	/// startResourcesDownloadStart, and stopped in OnDestroy and when the story finishes.
	/// </summary>
	[SerializeField] private csDownloadManager _downloadManager = null;

	/// <summary>
	/// Created at field initialisation through the factory. GetSaveManager&lt;T&gt; casts it with
	/// 'as', so asking for a type it is not gives null.
	/// </summary>
	private csStorySaveManager _saveManager = csStorySaveManager.createSaveManager();
	/// <summary>
	/// _storyDatas and the lists and manager below are filled from the swap data in Awake; the row
	/// list is handed to RowData by reference.
	/// </summary>
	private csStoryDatas _storyDatas = null;
	private List<SceneData> _listStoryData = null;
	private List<SelectData> _selectData = null;
	private csStoryDataManager _storyDataManager = null;
	private csStoryResourceLoadManager _resourceLoadmanager = null;
	/// <summary>
	/// Cast from the swap data's SceneInitType. It selects the end-of-story server call and decides
	/// whether a finished story goes to the result scene.
	/// </summary>
	private StoryType _storyType = StoryType.NONE;

	/// <summary>
	/// True while loadStory reloads. It blocks checkUpdateEnable and any second loadStory until
	/// evCompleteLoad or evCompleteLoadDebug clears it.
	/// </summary>
	private bool _isStoryReloading = false;

	/// <summary>
	/// True from playText until drawSetting reaches RELEASE_RES_WAIT. While it is set, Update runs
	/// drawSetting every frame and updateToStory refuses to advance.
	/// </summary>
	private bool _isPlayText = false;

	/// <summary>
	/// Records that STEP_01 already ran a zero-duration camera work, so STEP_03 does not run it a
	/// second time.
	/// </summary>
	private bool _isDidCam = false;
	/// <summary>
	/// _isUsedTicket and _usedHp come from the swap data and the ticket callbacks;
	/// showBottomMessage shows _usedHp only when a ticket was used.
	/// </summary>
	private bool _isUsedTicket = false;
	private int _usedHp = 0;
	private csStoryBgmManager _bgmManager = null;
	/// <summary>
	/// Time.time at Start when C.IsTestPlayTimeTracking is on; the FINISH branch subtracts it to
	/// report play time.
	/// </summary>
	private float _testPlayTime = 0f;

	/// <summary>
	/// Per-row control mode, cast straight from SceneData.controller, so the numbers must match the
	/// data. Update uses it to auto-advance once typing, camera or sprite animation ends.
	/// checkControllTouchEnable uses it to block taps while those run, and UpdateToStoryCoroutine
	/// passes SET_DATA and ADD_SKIP_MESSAGE_START rows without waiting for a tap.
	/// </summary>
	public enum ControllType : int {
		NORMAL = 0,
		AUTOPLAY = 1,																		// 自動で進む
		AUTOPLAY_DISABLE_TOUCH = 2,														// Typeアニメーションの完了の間触れない
		WAIT_CAM = 3,																		// CAM走るを待つために押させない(誰か喋った時)
		WAIT_CAM_AUTOPLAY = 4,																// CAM走るを待って待機時間を待って次の画面へ(誰か喋った時)
		WAIT_CAM_AUTOPLAY_NODELAY = 204,																// CAM走るを待って次の画面へ(誰か喋った時)
		WAIT_IMG1_AUTOPLAY = 5,																// 画像1の左右揺れを待って次の画面へ
		WAIT_IMG2_AUTOPLAY = 6,																// 画像2の左右揺れを待って次の画面へ
		WAIT_IMG3_AUTOPLAY = 7,																// 画像3の左右揺れを待って次の画面へ
		WAIT_IMG4_AUTOPLAY = 8,																// 画像4の左右揺れを待って次の画面へ
		WAIT_IMG5_AUTOPLAY = 9,																// 画像5の左右揺れを待って次の画面へ
		WAIT_IMG6_AUTOPLAY = 10,															// 画像6の左右揺れを待って次の画面へ
		WAIT_IMG7_AUTOPLAY = 11,															// 画像7の左右揺れを待って次の画面へ
		WAIT_EF_BG1_AUTOPLAY = 20,															// エフェクトBG1のアニメーションを待って次の画面へ
		WAIT_EF_BG2_AUTOPLAY = 21,															// エフェクトBG2のアニメーションを待って次の画面へ
		WAIT_BG1_AUTOPLAY = 30,																// BG1のアニメーションを待って次の画面へ
		WAIT_BG2_AUTOPLAY = 31,																// BG2のアニメーションを待って次の画面へ
		WAIT_EF_CG1_AUTOPLAY = 40,															// エフェクトCG1のアニメーションを待って次の画面へ
		WAIT_EF_CG2_AUTOPLAY = 41,															// エフェクトCG2のアニメーションを待って次の画面へ
		WAIT_EF_CG3_AUTOPLAY = 42,															// エフェクトCG3のアニメーションを待って次の画面へ
		WAIT_EF_CG4_AUTOPLAY = 43,															// エフェクトCG4のアニメーションを待って次の画面へ
		WAIT_EF_F1_AUTOPLAY = 50,															// エフェクトF1のアニメーションを待って次の画面へ
		WAIT_EF_F2_AUTOPLAY = 51,															// エフェクトF2のアニメーションを待って次の画面へ
		WAIT_EF_F3_AUTOPLAY = 52,															// エフェクトF3のアニメーションを待って次の画面へ
		SET_DATA = 60,																		// Imageのみのため、クリック待ちしない・・・
		ADD_MESSAGE = 70,																	// 次の画面のメッセージを上部に追加...したあと待機
		ADD_SKIP_MESSAGE_START = 71,														// 現在の画像に対して次の画面からのメッセージを上部に追加して待機
		ADD_SKIP_MESSAGE_END = 72,															// 現在のページに対して次の画面からのメッセージを上部に追加して待機
		DELETE_PREV_MESSAGE = 73,															// 前の画面メッセージを消す
		ADD_MESSAGE_DOUBT_FAIL = 74,														// 次の画面のメッセージを上部に追加し待機して次の画面へオートで(ADD_MESSGE+AUTO)
		WAIT_EF_F1 = 80,																	// エフェクトF1のアニメーションが走るのを待って待機
		WAIT_EF_F2 = 81,																	// エフェクトF2のアニメーションが走るのを待って待機
		WAIT_EF_F3 = 82,																	// エフェクトF3のアニメーションが走るのを待って待機
		WAIT_EF_CG1 = 90,																	// エフェクトCG1のアニメーションが走るのを待つため押させない
		WAIT_EF_CG2 = 91,																	// エフェクトCG2のアニメーションが走るのを待つため押させない
		WAIT_EF_CG3 = 92,																	// エフェクトCG3のアニメーションが走るのを待つため押させない
		WAIT_EF_CG4 = 93,																	// エフェクトCG4のアニメーションが走るのを待つため押させない
		WAIT_IMG1 = 100,																	// 画像1の左右揺れが走るのを待つため押させない
		WAIT_IMG2 = 101,																	// 画像2の左右揺れが走るのを待つため押させない
		WAIT_IMG3 = 102,																	// 画像3の左右揺れが走るのを待つため押させない
		WAIT_IMG4 = 103,																	// 画像4の左右揺れが走るのを待つため押させない
		WAIT_IMG5 = 104,																	// 画像5の左右揺れが走るのを待つため押させない
		WAIT_IMG6 = 105,																	// 画像6の左右揺れが走るのを待つため押させない
		WAIT_IMG7 = 106,																	// 画像7の左右揺れが走るのを待つため押させない
		WAIT_EF_BG1 = 110,																	// エフェクトBG1左右揺れが走るのを待つため押させない
		WAIT_EF_BG2 = 111,																	// エフェクトBG2左右揺れを待つため押させない
		WAIT_BG1 = 120,																		// BG1左右揺れが走るのを待つため押させない
		WAIT_BG2 = 121,																		// BG2左右揺れが走るのを待つため押させない
		WAIT_BTN1 = 130,																	// ボタン画像の左右揺れが走るのを待つため押させない
	}

	/// <summary>
	/// Tells UpdateToStoryCoroutine what to do with the row it loads. setJumpPage sets it from the
	/// page type; FINISH runs the end sequence once and then becomes NONE, so later updates do
	/// nothing.
	/// </summary>
	public enum PlayType : int {
		SELECT = 0,
		SELECT_DOUBT = 1,
		SELECT_ROUTE = 2,
		SPECIAL_SELECT = 3,
		PART_SELECT = 4,
		LAST_SELECT = 5,
		DOUBT = 6,
		NEUTRAL_DOUBT = 7,
		TEMPDOUBT = 8,
		TEMPNEUTRAL = 9,
		FINISH = 10,
		MOVE = 11,

		PLAY = 12,
		NONE = 13,
	}
	private PlayType _playType = PlayType.PLAY;

	/// <summary>
	/// Converted to and from the codes D, N and F by the static helpers at the end of the class.
	/// </summary>
	public enum DoubtResult : int {
		Success = 0,
		Neutral = 1,
		Failed = 2,
	}
	private DoubtResult _doubtResult = DoubtResult.Failed;

	/// <summary>
	/// Cast directly from SceneData.frame. Because of the gaps in the numbering, a data value that
	/// is not listed still casts and simply yields an unnamed enum value.
	/// </summary>
	public enum FrameType : int {
		NORMAL = 0,
		TWIN01 = 1,
		TWIN02 = 2,
		NOTARGET_TWIN01_ICON = 3,
		NOTARGET_TWIN02_ICON = 4,
		NOTARGET_ICON = 5,
		NOTARGET = 6,
		MIND1 = 7,
		MIND2 = 8,
		SURPRISE = 9,
		NARRATION = 10,
		OPACITY_NORMAL = 11,
		OPACITY_BIG = 12,
		OPACITY_TWIN01 = 13,
		OPACITY_TWIN02 = 14,
		OPACITY_NOTARGET_TWIN01_ICON = 15,
		OPACITY_NOTARGET_TWIN02_ICON = 16,
		OPACITY_NOTARGET_ICON = 17,
		OPACITY_BIG_NOTARGET_ICON = 18,
		OPACITY_NOTARGET = 19,
		OPACITY_BIG_NOTARGET = 20,
		OPACITY_MIND1 = 21,
		OPACITY_MIND2 = 22,
		OPACITY_SURPRISE = 23,
		OPACITY_PHONE = 24,
		OPACITY_LONG_ARROW_UP = 25,
		OPACITY_LONG_ARROW_DOWN = 26,
		OPACITY_PHONE_ICON = 27,
		OPACITY_IMITATIVE = 28,
		OLD_STYLE = 30,
		MIND3 = 35,
		MIND4 = 36,
		PHONE = 37,
		PHONE_ICON = 38,
		MIND5 = 39,
		OPACITY_MIND5 = 40,
		MIND6 = 41,
		OPACITY_MIND6 = 42,
		H_NORMAL = 51,
		ONLYLABEL = 52,
		H_ONLYLABEL = 53,
		H_ONLYLABEL_CENTER = 54,
		TUTO_DETECT = 101,
	}

	/// <summary>
	/// Parsed from SceneData.page codes in setDataFromSceneData, where any code not listed becomes
	/// PLAY. PageString maps most values back to their code for the tutorial lookups.
	/// </summary>
	public enum PageType : int {
		NONE = 0,
		SELECT = 1,
		SELECT_DOUBT = 2,
		SELECT_ROUTE = 3,
		SPECIAL_SELECT = 4,
		OLD_SELECT = 5,
		LINK_JUMP = 6,
		DOUBT = 7,
		NEUTRAL_DOUBT = 8,
		VIBE = 9,
		QUIT = 10,
		PLAY = 11,
		PART_SELECT = 12,
		LAST_SELECT = 13,
		RETURN_TEXT = 14,
		SECRET_START = 15,
		SECRET_END = 16
	}

	/// <summary>
	/// setDataFromSceneData resets every loaded row to Normal.
	/// </summary>
	public enum ViewType : int {
		Normal = 0,
		SplitTwo = 1,
		SplitThree = 2,
		SplitFour = 3,
	}

	/// <summary>
	/// Cursor over the scene's row list together with the accumulated state of the row last loaded.
	/// Cursor moves (setNext, setPrev, setJump, setPrevDataAtIdx) change only _currentIndex.
	/// setCurrentDataFromSceneData then merges the row at that index into the fields, and sprite
	/// slots carry over from earlier rows unless the new row overrides them.
	/// </summary>
	public class RowData {
		/// <summary>
		/// Back reference set in csStory.Awake. It is used to call the scene when an inserted
		/// doubt-fail row is ready or needs its image loaded.
		/// </summary>
		private csStory _story = null;
		/// <summary>
		/// Same list object as csStory._listStoryData. Insertions by setAddDataForDoubtFailData and
		/// name replacement by replaceUserNameScenario are therefore seen by the scene as well.
		/// </summary>
		private List<SceneData> _arrayDatas = null;
		/// <summary>
		/// List position of the next row to load. setFirstRow sets it to -1 so that the first
		/// setPage advances it to 0; moves that run off either end clamp it to the range 0 to
		/// Count.
		/// </summary>
		private int _currentIndex = 0;
		private string _smallId = null;

		/// <summary>
		/// Becomes false when the cursor runs off either end; playText then returns without
		/// playing.
		/// </summary>
		private bool _isHaveData = false;
		/// <summary>
		/// Set by every cursor move and cleared in drawSetting once the label is drawn.
		/// </summary>
		private bool _isNewRow = false;
		/// <summary>
		/// The row's own idx from the data, with negatives read as 0. It differs from
		/// _currentIndex, the list position; saves, rewinds and debug jumps use this value.
		/// </summary>
		private int _idx = 0;
		private PageType _page = PageType.PLAY;
		private string _actionId = null;
		private string _link = null;
		private string _content = null;
		private string _mouthFrame = null;
		/// <summary>
		/// Rows with fontsize 0 or below fall back to this default of 35.
		/// </summary>
		private int _fontSize = 35;

		/// <summary>
		/// Rebuilt for every loaded row from the row's priority string, read as front:target pairs.
		/// </summary>
		private List<RowPriority> _listPriority = new List<RowPriority>();
		/// <summary>
		/// One front/target column pair. Pairs are only made from ';' items that split on ':' into
		/// exactly two parts.
		/// </summary>
		public class RowPriority {
			private string _frontColumn = null;
			private string _targetColumn = null;
			public RowPriority(string front, string target) {
				_frontColumn = front;
				_targetColumn = target;
			}
			public string FrontColumn { get { return _frontColumn;} }
			public string TargetColumn { get { return _targetColumn;} }
		}
		/// <summary>
		/// Alpha holds plain column names. Translate holds a flat list of alternating column and
		/// value, read two at a time by checkIsTranslateAnimation.
		/// </summary>
		private List<string> _listAlpha = new List<string>();
		private List<string> _listTranslate = new List<string>();

		/// <summary>
		/// Fixed slot counts: 2 bg, 7 img, 4 ef_cg, 2 ef_bg, 3 ef_f and 1 btn. setSpriteData
		/// indexes these by the incoming row's array positions, so the incoming arrays must be no
		/// longer.
		/// </summary>
		private SceneData.SpriteData[] _bg = new SceneData.SpriteData[2];
		private SceneData.SpriteData[] _img = new SceneData.SpriteData[7];
		private SceneData.SpriteData[] _efCg = new SceneData.SpriteData[4];
		private SceneData.SpriteData[] _efBg = new SceneData.SpriteData[2];
		private SceneData.SpriteData _heroine = null;
		private SceneData.SpriteData[] _efFront = new SceneData.SpriteData[3];
		private SceneData.SpriteData[] _btn = new SceneData.SpriteData[1];
		private SceneData.LightData _light = null;
		private string _animation = null;
		private string _sound = null;
		private string _bgm = null;
		private bool _isVibe = false;

		/// <summary>
		/// _uCharNo and _uCharNo2 are clamped to 0 when negative. _uImgNo selects the speaking
		/// image slot; see IsUImgNoIsIndex.
		/// </summary>
		private int _uCharNo = 0;
		private int _uCharNo2 = 0;
		private int _uImgNo = 0;
		private ViewType _viewType = ViewType.Normal;
		private FrameType _frameType = FrameType.NORMAL;
		private Vector2 _framePosition = Vector2.zero;
		private bool _isRelativePosition = false;
		private bool _isHaveFramePosition = false;
		private ControllType _controllType = ControllType.NORMAL;
		private string _cam = null;
		/// <summary>
		/// Sticky: a row with an empty shader keeps the previous row's value.
		/// </summary>
		private string _shader = string.Empty;

		/// <summary>
		/// Length of the content once markup codes are removed, computed in setDataFromSceneData;
		/// checkMinStrCnt compares it with 10.
		/// </summary>
		private int _cntEnableContnetLength = 0;
		private string _contentSubCodes = null;
		/// <summary>
		/// Tells whether the row's text counts as new; see setDataFromSceneData for the rule.
		/// </summary>
		private bool _isChangedContent = false;

		private string _dof = string.Empty;
		
		public RowData(){
		}

		public csStory Story { get{ return _story;} set{ _story=value;} }
		public int CurrentIndex { get { return _currentIndex; } }
		public int Idx{ get{ return _idx; } }
		public string SmallId{ get{ return _smallId; } }
		public PageType Page{ get{ return _page; } }
		/// <summary>
		/// Inverse of the page code parsing, used by checkTutorial. SELECT_DOUBT, SELECT_ROUTE,
		/// PLAY and NONE have no case here and give an empty string.
		/// </summary>
		public string PageString { get {
				switch (_page) {
				case csStory.PageType.QUIT: return "Q";
				case csStory.PageType.SELECT: return "S";
				case csStory.PageType.SPECIAL_SELECT: return "SS";
				case csStory.PageType.OLD_SELECT: return "OS";
				case csStory.PageType.LINK_JUMP: return "J";
				case csStory.PageType.DOUBT: return "D";
				case csStory.PageType.NEUTRAL_DOUBT: return "N";
				case csStory.PageType.VIBE: return "M";
				case csStory.PageType.PART_SELECT: return "P";
				case csStory.PageType.LAST_SELECT: return "L";
				case csStory.PageType.RETURN_TEXT: return "R";
				case csStory.PageType.SECRET_START: return "CS";
				case csStory.PageType.SECRET_END: return "CE";
				default:
					break;
				}
				return string.Empty;
			}
		}

		public string ActionId{ get{ return _actionId; } }
		public string Link{ get{ return _link; } }
		public string Content{ get{ return _content; } }
		/// <summary>
		/// True when the row carries a mouth_frame value. MouthFrame parses that value and returns
		/// 0 when parsing fails.
		/// </summary>
		public bool IsCustomMouseFrame { get { return !string.IsNullOrEmpty(_mouthFrame); } }
		public float MouthFrame{ get{
				float mouthFrame = 0;
				float.TryParse(_mouthFrame, out mouthFrame);
				return mouthFrame;
			}
		}
		public List<RowPriority> Priority { get { return _listPriority; } }
		public List<string> AlphaColumns { get { return _listAlpha; } }
		/// <summary>
		/// Linear, case-sensitive exact match against the alpha column list.
		/// </summary>
		public bool checkIsAlphaAnimation(string coloumName) {
			bool ret = false;
			foreach (string col in _listAlpha) {
				if (col.Equals(coloumName)) {
					ret = true;
					break;
				}
			}
			return ret;
		}
		public List<string> TranslateColumns { get { return _listTranslate; } }

		/// <summary>
		/// Walks the translate list two entries at a time and returns the value that follows a
		/// matching column name. Example: for a:1:b:2, asking for b gives "2". A trailing column
		/// with no value, or no match at all, returns null.
		/// </summary>
		public string checkIsTranslateAnimation(string coloumName) {
			for (int idx = 0; idx < _listTranslate.Count;idx+=2) {
				string col = _listTranslate[idx];
				if (col.Equals(coloumName) && idx+1 < _listTranslate.Count) {
					return _listTranslate[idx+1];
				}
			}
			return null;
		}
		public int FontSize { get { return _fontSize; } }
		public SceneData.SpriteData[] Bg{ get{ return _bg; } }
		public SceneData.SpriteData[] Img{ get{ return _img; } }
		public SceneData.SpriteData[] EfCg{ get{ return _efCg; } }
		public SceneData.SpriteData[] EfBg{ get{ return _efBg; } }
		public SceneData.SpriteData Heroine{ get{ return _heroine; } }
		public SceneData.SpriteData[] EfFront{ get{ return _efFront; } }
		public SceneData.SpriteData[] Btn{ get{ return _btn; } }
		public string AnimationStr{ get{ return _animation; } }
		/// <summary>
		/// False for an empty string or NONE. _animation must not be null when this is read;
		/// setAddDataForDoubtFailData clears it to an empty string, not to null.
		/// </summary>
		public bool isAnimation { get {
				return !(_animation.Length <= 0 || _animation.Equals("NONE"));
			}
		}
		public string Sound{ get{ return _sound; } }
		public string Bgm{ get{ return _bgm; } }
		public bool IsVibe{ get{ return _isVibe; } }
		public int UCharNo{ get{ return _uCharNo; } }
		public int UCharNo2{ get{ return _uCharNo2; } }
		public int UImgNo{ get{ return _uImgNo; } }
		public bool IsUImgNoIsIndex { get { return CheckUImgNoIsIndex(_uImgNo); } }
		/// <summary>
		/// 0 and 100 are not slot numbers; any other positive value is 1-based. Example: 3 maps to
		/// Img[2] through UImgNoToIndex.
		/// </summary>
		public static bool CheckUImgNoIsIndex(int uImgNo) { return (0 < uImgNo && uImgNo !=100); }
		/// <summary>
		/// Meaningful only after IsUImgNoIsIndex is true; every caller in this class tests that
		/// first.
		/// </summary>
		public int UImgNoToIndex { get { return (byte)(_uImgNo- 1); } }
		public ViewType ViewType{ get{ return _viewType; } }
		public FrameType FrameType { get { return _frameType; } }
		public bool IsRelativePosition { get { return _isRelativePosition; } }

		public Vector2 FramePosition { get { return _framePosition; } }
		public bool IsHaveFramePosition { get { return _isHaveFramePosition; } }
		public ControllType ControllType { get { return _controllType; } }
		/// <summary>
		/// True for every *_AUTOPLAY mode and also for AUTOPLAY_DISABLE_TOUCH and
		/// ADD_MESSAGE_DOUBT_FAIL. The WAIT_* modes without AUTOPLAY only block taps and are not
		/// included.
		/// </summary>
		public bool IsControllTypeAuto{ get{ return _controllType == ControllType.AUTOPLAY || _controllType == ControllType.AUTOPLAY_DISABLE_TOUCH || _controllType == ControllType.ADD_MESSAGE_DOUBT_FAIL
			|| _controllType == ControllType.WAIT_CAM_AUTOPLAY
			|| _controllType == ControllType.WAIT_IMG1_AUTOPLAY || _controllType == ControllType.WAIT_IMG2_AUTOPLAY || _controllType == ControllType.WAIT_IMG3_AUTOPLAY || _controllType == ControllType.WAIT_IMG4_AUTOPLAY || _controllType == ControllType.WAIT_IMG5_AUTOPLAY || _controllType == ControllType.WAIT_IMG6_AUTOPLAY || _controllType == ControllType.WAIT_IMG7_AUTOPLAY
			|| _controllType == ControllType.WAIT_EF_BG1_AUTOPLAY || _controllType == ControllType.WAIT_EF_BG2_AUTOPLAY || _controllType == ControllType.WAIT_BG1_AUTOPLAY || _controllType == ControllType.WAIT_BG2_AUTOPLAY
			|| _controllType == ControllType.WAIT_EF_CG1_AUTOPLAY || _controllType == ControllType.WAIT_EF_CG2_AUTOPLAY || _controllType == ControllType.WAIT_EF_CG3_AUTOPLAY || _controllType == ControllType.WAIT_EF_CG4_AUTOPLAY
			|| _controllType == ControllType.WAIT_EF_F1_AUTOPLAY || _controllType == ControllType.WAIT_EF_F2_AUTOPLAY || _controllType == ControllType.WAIT_EF_F3_AUTOPLAY || _controllType == ControllType.WAIT_CAM_AUTOPLAY_NODELAY;} }
		public string Cam { get { return _cam; } }
		
		public bool IsHaveData{ get { return _isHaveData; } }
		public bool IsNewRow { get { return _isNewRow; } set{ _isNewRow = value; } }
		public string ContentSubCodes { get { return _contentSubCodes; } }
		public int CntEnableContnetLength { get { return _cntEnableContnetLength; } }
		public bool IsChangedContent { get { return _isChangedContent; } }
		public string DOF { get { return _dof; } }

		public string Shader { get { return _shader; } }

		/// <summary>
		/// Moves the cursor to before the first row and clears every sprite slot, so no sprite
		/// carries over from another story. Text, page and controller fields keep their values
		/// until the next load. Callers follow this with setPage, which advances the cursor to
		/// index 0.
		/// </summary>
		public void setFirstRow(List<SceneData> arrayDatas){
			_arrayDatas = arrayDatas;
			_isNewRow = false;
			_currentIndex = -1;
			_page = PageType.NONE;
			for(int i=0;i<_bg.Length;++i){
				_bg[i] = null;
			}
			for(int i=0;i<_img.Length;++i){
				_img[i] = null;
			}
			for(int i=0;i<_efCg.Length;++i){
				_efCg[i] = null;
			}
			for(int i=0;i<_efBg.Length;++i){
				_efBg[i] = null;
			}
			_heroine = null;
			for(int i=0;i<_efFront.Length;++i){
				_efFront[i] = null;
			}
			for(int i=0;i<_btn.Length;++i){
				_btn[i] = null;
			}
		}

		/// <summary>
		/// Swaps in a new row list but keeps the index and sprites, so a debug reload continues at
		/// the same list position.
		/// </summary>
		public void setChangeRowList(List<SceneData> arrayDatas){
			_arrayDatas = arrayDatas;
		}

		/// <summary>
		/// Merges one incoming slot into the carried-over slot. Null keeps the current sprite. A
		/// value with Org replaces it. An empty slot takes the incoming value. A value with only a
		/// position yields a SpriteData.Copy of the current sprite moved there. Anything else
		/// yields an unchanged Copy of the current sprite.
		/// </summary>
		private void setSpriteData(ref SceneData.SpriteData curData, SceneData.SpriteData data){
			if (data == null) {
			} else if (!string.IsNullOrEmpty(data.Org)) {
				curData = data;
			} else if (curData == null) {
				curData = data;
			} else if (!string.IsNullOrEmpty(data.position)) {
				string pos = data.position;
				SceneData.SpriteData _newData = SceneData.SpriteData.Copy(curData);
				_newData.position = pos;
				curData = _newData;
			} else {
				SceneData.SpriteData _newData = SceneData.SpriteData.Copy(curData);
				curData = _newData;
			}
		}
		/// <summary>
		/// Merges slot by slot, walking the incoming row's array by index.
		/// </summary>
		private void setSpriteData(SceneData.SpriteData[] curDatas, SceneData.SpriteData[] datas){
			for(int i=0;i<datas.Length;++i){
				setSpriteData(ref curDatas[i],datas[i]);
			}
		}

		/// <summary>
		/// Loads one row into the fields. The previous idx, page, small id, action id and link are
		/// captured first, so that an ADD_SKIP_MESSAGE row following a doubt page can go on
		/// presenting itself as that doubt page.
		/// </summary>
		private void setDataFromSceneData(SceneData data){
			int prevIdx = _idx;
			PageType prevPageType = _page;
			string prevSmallId = _smallId;
			string prevActionId = _actionId;
			string prevLink = _link;

			_idx = (data.idx<0)?0:data.idx;
			_smallId = data.small_id;
			// Codes must match exactly; unknown, null or empty codes become PLAY.
			switch(data.page){
			case "Q": _page = PageType.QUIT;break;
			case "S": _page = PageType.SELECT;break;
			case "SD": _page = PageType.SELECT_DOUBT;break;
			case "SR": _page = PageType.SELECT_ROUTE;break;
			case "SS": _page = PageType.SPECIAL_SELECT;break;
			case "OS": _page = PageType.OLD_SELECT;break;
			case "J": _page = PageType.LINK_JUMP;break;
			case "D": _page = PageType.DOUBT;break;
			case "N": _page = PageType.NEUTRAL_DOUBT;break;
			case "M": _page = PageType.VIBE;break;
			case "P": _page = PageType.PART_SELECT;break;
			case "L": _page = PageType.LAST_SELECT;break;
			case "R": _page = PageType.RETURN_TEXT;break;
			case "CS": _page = PageType.SECRET_START;break;
			case "CE": _page = PageType.SECRET_END;break;
			default: _page = PageType.PLAY;break;
			}

			_actionId = data.action_id;
			_link = data.link;
			_mouthFrame = data.mouth_frame;
			_fontSize = (data.fontsize<=0)?35:data.fontsize;

			setSpriteData(_bg,data.bg);
			setSpriteData(_img,data.img);
			setSpriteData(_efCg,data.ef_cg);
			setSpriteData(_efBg,data.ef_bg);
			// Only the first heroine entry is merged.
			setSpriteData(ref _heroine,data.heroine[0]);
			setSpriteData(_efFront,data.ef_f);
			setSpriteData(_btn,data.btn);
			_light = data.light;
			_animation = data.animation;
			_sound = data.sound;
			_bgm = data.bgm;
			_isVibe = data.vib;

			_uImgNo = (data.u_img_no<0)?0:data.u_img_no;
			_viewType = ViewType.Normal;
			// Cast without any range check; see ControllType.
			_controllType = (ControllType)data.controller;
			setPriority(_listPriority,data.priority);
			setAlpha(_listAlpha,data.alpha);
			setTranslate(_listTranslate, data.translate);

			// DOF is replaced on every row, unlike the shader handled just below.
			_dof = data.dof;

			if(!string.IsNullOrEmpty(data.shader)) {
				_shader = data.shader;
			}


			// At this point _controllType already holds the new row's controller, while _content
			// and _uCharNo still hold the previous row's values, so the test compares new against
			// old. The conditional operator binds looser than ||. With no previous text the result
			// is therefore true; otherwise it is true when the text or speaker changed, or when
			// the controller is one of the message-stacking modes.
			_isChangedContent = string.IsNullOrEmpty(_content)?true:!_content.Equals(data.content)
				|| _uCharNo != data.u_char_no
				|| _controllType == ControllType.ADD_MESSAGE
				|| _controllType == ControllType.ADD_SKIP_MESSAGE_START
				|| _controllType == ControllType.ADD_SKIP_MESSAGE_END
				|| _controllType == ControllType.DELETE_PREV_MESSAGE;
			
			_content = data.content;
			_uCharNo = (data.u_char_no<0)?0:data.u_char_no;
			_uCharNo2 = (data.u_char_no2<0)?0:data.u_char_no2;
			// An ADD_SKIP_MESSAGE row right after a DOUBT or NEUTRAL_DOUBT page takes back that
			// page's idx, page, ids and link. setPage and the doubt checks then still see the
			// doubt with its original action id.
			if (_controllType == ControllType.ADD_SKIP_MESSAGE_START || _controllType == ControllType.ADD_SKIP_MESSAGE_END) {
				if (prevPageType == PageType.DOUBT || prevPageType == PageType.NEUTRAL_DOUBT) {
					_idx = prevIdx;
					_page = prevPageType;
					_smallId = prevSmallId;
					_actionId = prevActionId;
					_link = prevLink;
				}
			}

			_frameType = (FrameType)data.frame;
			// framePosition is a key resolved through ScenePosition. Optional x and y sub-values
			// then override single components of the resolved position.
			_isHaveFramePosition = !string.IsNullOrEmpty(data.framePosition);

			csStringManager strMgr = csGameManager.ShareInstance<csGameManager>().StrMgr;
			_framePosition = strMgr.ScenePosition.getPosition(data.framePosition);
			_isRelativePosition = strMgr.ScenePosition.IsRelativePosition(data.framePosition);
			if(data.framePositionSubValues != null && data.framePositionSubValues.ContainsKey("x")) {
				_framePosition.x = csAssistFunc.ToFloat(data.framePositionSubValues["x"]);
			}
			if(data.framePositionSubValues != null && data.framePositionSubValues.ContainsKey("y")) {
				_framePosition.y = csAssistFunc.ToFloat(data.framePositionSubValues["y"]);
			}

			_cam = data.cam;

			// Marked as holding data only after every field is filled; the markup-free length is
			// then cached.
			_isHaveData = true;
			_contentSubCodes = strSubCode();
			_cntEnableContnetLength = _contentSubCodes.Length;
		}

		/// <summary>
		/// Example: A:B;C:D yields two pairs, while an item such as A or A:B:C is dropped because
		/// its split does not give exactly two parts.
		/// </summary>
		private void setPriority(List<RowPriority> list, string strPriority){
			list.Clear();
			if (!string.IsNullOrEmpty(strPriority)) {
				string[] tagets = strPriority.Split(new char[] {';'});
				foreach(string val in tagets) {
					string[] pair = val.Split(new char[] { ':' });
					if (pair.Length == 2) {
						RowPriority _info = new RowPriority(pair[0], pair[1]);
						list.Add(_info);
					}
				}
			}
		}
		/// <summary>
		/// Splits on ':' and skips empty pieces, so A::B yields A and B.
		/// </summary>
		private void setAlpha(List<string> list, string strAlpha) {
			list.Clear();
			if (!string.IsNullOrEmpty(strAlpha)) {
				string[] targets = strAlpha.Split(new char[] { ':' });
				foreach(string val in targets) {
					if (!string.IsNullOrEmpty(val)) {
						list.Add(val);
					}
				}
			}
		}
		/// <summary>
		/// Same split as setAlpha. Pairing is left to checkIsTranslateAnimation, so a dropped empty
		/// piece shifts the pairing of everything after it.
		/// </summary>
		private void setTranslate(List<string> list, string strTranslate) {
			list.Clear();
			if (!string.IsNullOrEmpty(strTranslate)) {
				string[] targets = strTranslate.Split(new char[] { ':' });
				foreach(string val in targets) {
					if (!string.IsNullOrEmpty(val)) {
						list.Add(val);
					}
				}
			}
		}
		/// <summary>
		/// Inserts a synthetic row that shows the fail message. When this runs, setPage has already
		/// moved _currentIndex past the doubt row. _currentIndex - 1 is therefore that doubt row,
		/// and the new row goes in at _currentIndex, ahead of the row that would have played next.
		/// </summary>
		public void setAddDataForDoubtFailData(string charImg, string ranMessage) {
			int preIdx = _currentIndex - 1;
			if (preIdx < 0) {
				preIdx = 0;
			}

			bool isNullCharImg = string.IsNullOrEmpty(charImg);
			// The template is a copy, so the doubt row itself stays untouched.
			SceneData arData = SceneData.Copy(_arrayDatas[preIdx]);
			SceneData nextData = null;

			SceneData.SpriteData imgData = null;
			SceneData.SpriteData nextImgData = null;
			ControllType _ctlType = this.ControllType;

			if (_currentIndex < _arrayDatas.Count) {
				nextData = _arrayDatas[_currentIndex];
			}

			// If the row after the insertion point leaves the speaking image slot empty, that slot
			// is filled so the character does not vanish after the message: with a NONE marker
			// when the current slot is empty, otherwise with the current sprite.
			if (IsUImgNoIsIndex) {
				imgData = Img[UImgNoToIndex];

				if (imgData != null && nextData != null) {
					nextImgData =  nextData.img[UImgNoToIndex];
					if (nextImgData == null || (nextImgData != null && nextImgData.IsNullOrEmpty())) {
						if (imgData.IsNullOrEmpty()) {
							_arrayDatas[_currentIndex].img[UImgNoToIndex] = new SceneData.SpriteData();
							_arrayDatas[_currentIndex].img[UImgNoToIndex].Init("NONE", string.Empty);
						} else {
							_arrayDatas[_currentIndex].img[UImgNoToIndex] = imgData;
						}
					}
				}
			}


			// Clears everything that would replay the doubt row's sound, camera, effects and
			// layout, so only the message and the speaking character remain.
			arData.content = ranMessage;
			arData.cam = string.Empty;
			arData.bgm = string.Empty;
			arData.sound = string.Empty;
			arData.mouth_frame = string.Empty;
			arData.vib = false;
			arData.u_char_no2 = 0;
			arData.framePosition = string.Empty;
			arData.mouth_frame = string.Empty;
			arData.priority = string.Empty;
			arData.alpha = string.Empty;
			arData.translate = string.Empty;
			arData.heroine[0] = null;
			for (int idx = 0; idx < arData.ef_f.Length; idx++) {
				arData.ef_f[idx] = null;
			}
			for (int idx = 0; idx < arData.ef_cg.Length; idx++) {
				arData.ef_cg[idx] = null;
			}
			for (int idx = 0; idx < arData.ef_bg.Length; idx++) {
				arData.ef_bg[idx] = null;
			}
			for (int idx = 0; idx < arData.bg.Length; idx++) {
				arData.bg[idx] = null;
			}
			// Keeps only the speaking slot, rebuilt with the fail pose at the slot's original
			// position. If the template had nothing in that slot, no image is made and fakeImgData
			// stays null.
			SceneData.SpriteData fakeImgData = null;
			for (int imgIdx = 0; imgIdx < 7; imgIdx++) {
				if (IsUImgNoIsIndex && UImgNoToIndex == imgIdx) {
					if (arData.img[imgIdx] != null) {
						string position = arData.img[imgIdx].orgPosition;
						arData.img[imgIdx] = new SceneData.SpriteData();
						arData.img[imgIdx].Init(charImg, position);
						fakeImgData = arData.img[imgIdx];
					} else {
						arData.img[imgIdx] = null;
					}
				} else {
					arData.img[imgIdx] = null;
				}
			}

			// An ADD_MESSAGE doubt row gets the stacked-message auto variant, any other gets plain
			// AUTOPLAY; either way the fail row advances without a tap.
			if (_ctlType == ControllType.ADD_MESSAGE) {
				arData.controller = (byte)ControllType.ADD_MESSAGE_DOUBT_FAIL;
			} else {
				arData.controller = (byte)ControllType.AUTOPLAY;
			}
			//0でないと表示がおかしい回があるバグ対策
			if (!isNullCharImg) {
				arData.frame = 0;
			}
			arData.fontsize = 35;
		
			// The insert shifts the rest of the list by one, and _currentIndex now points at the
			// new row.
			_arrayDatas.Insert(_currentIndex,arData);
			// Cleared so that the next UpdateToStoryCoroutine does not pass the doubt row's
			// animation to startAnimationEnd.
			_animation = string.Empty;
			// With no image to load, play can go on at once. Otherwise the load runs under
			// kKEY_RES_LOAD_DOUBTS, and evFinishedLoadRes calls evReadyDoubtFailMessage when it
			// completes.
			if (fakeImgData == null) {
				if(_story != null) {
					_story.evReadyDoubtFailMessage();
				}
			} else if (_story != null) {
				_story.ResourceLoadManager.startLoad(fakeImgData, false, csStory.kKEY_RES_LOAD_DOUBTS);
			}

		}

		/// <summary>
		/// Loads the row at _currentIndex. Past the end it clamps the index, clears IsHaveData and
		/// leaves the fields as they were.
		/// </summary>
		public bool setCurrentDataFromSceneData(){

			if (C.IsShowStoryDebugLog) {
				MyDebug.Log("Set Current Data From Scene Data Index : " + _currentIndex);
			}

			if(_currentIndex >= _arrayDatas.Count){
				_currentIndex = _arrayDatas.Count;
				_isHaveData = false;
				return false;
			}

			SceneData data = _arrayDatas[_currentIndex];
			setDataFromSceneData(data);
			return true;
		}

		/// <summary>
		/// Moves only the index; the row is loaded later by setCurrentDataFromSceneData. Passing
		/// the last row returns false and clears IsHaveData.
		/// </summary>
		public bool setNextDataFromSceneData(){
			if (C.IsShowStoryDebugLog) {
				MyDebug.Log("Set Next Data From Scene Data Index : " + _currentIndex + " -> " + (_currentIndex + 1));
			}
			_currentIndex++;
			if(_currentIndex >= _arrayDatas.Count){
				_currentIndex = _arrayDatas.Count;
				_isHaveData = false;
				return false;
			}
			_isNewRow = true;
			return true;
		}

		/// <summary>
		/// Mirror of setNextDataFromSceneData; stepping below 0 clamps to 0 and clears IsHaveData.
		/// </summary>
		public bool setPrevDataFromSceneData(){
			if (C.IsShowStoryDebugLog) {
				MyDebug.Log("Set Prev Data From Scene Data Index : " + _currentIndex + " -> " + (_currentIndex - 1));
			}
			_currentIndex--;
			if(_currentIndex < 0){
				_currentIndex = 0;
				_isHaveData = false;
				return false;
			}
			_isNewRow = true;
			return true;
		}

		/// <summary>
		/// Moves to the first row whose idx equals the argument. If no row matches, _currentIndex
		/// is not changed; the result is true in both cases.
		/// </summary>
		public bool setPrevDataAtIdx(int idx) {
			for (int i=0; i<_arrayDatas.Count;++i) {
				SceneData sd = _arrayDatas[i];
				if (sd.idx == idx) {
					_currentIndex = i;
					_isHaveData = true;
					break;
				}
			}
			_isNewRow = true;

			return true;
		}

		/// <summary>
		/// Steps forward one row at a time until a row's small_id matches; the row at the starting
		/// index is never tested. With no match the cursor ends at Count with IsHaveData false, and
		/// the result is false.
		/// </summary>
		public bool setJumpNextSmallId(string smallId){

			if (C.IsShowStoryDebugLog) {
				MyDebug.Log("Set Jump Data Index before : " + _currentIndex);
			}
			while(setNextDataFromSceneData()){
				if(_arrayDatas[_currentIndex].small_id.Equals(smallId)){
					break;
				}
			}
			if (C.IsShowStoryDebugLog) {
				MyDebug.Log("Set Jump Data Index after : " + _currentIndex);
			}
			_isNewRow = true;
			return (IsHaveData);
		}
		/// <summary>
		/// Same search, run backwards. Running past row 0 stops at 0 with IsHaveData false.
		/// </summary>
		public bool setJumpPrevSmallId(string smallId){

			if (C.IsShowStoryDebugLog) {
				MyDebug.Log("Set Jump Data Index before : " + _currentIndex);
			}
			while(setPrevDataFromSceneData()){
				if(_arrayDatas[_currentIndex].small_id.Equals(smallId)){
					break;
				}
			}
			if (C.IsShowStoryDebugLog) {
				MyDebug.Log("Set Jump Data Index after : " + _currentIndex);
			}
			_isNewRow = true;
			return (IsHaveData);
		}

		/// <summary>
		/// Checked before restoring a save: true only when some row carries the saved idx, so a
		/// save whose idx has no row is discarded by the caller.
		/// </summary>
		public bool checkEnableSavedata(string index) {
			int idx = csAssistFunc.ToInt(index);
			bool isDo = false;
			if (_arrayDatas.Count > 0) {
				foreach (SceneData sceneData in _arrayDatas) {
					if (sceneData.idx == idx) {
						isDo = true;
						break;
					}
				}
			}

			return isDo;
		}

		/// <summary>
		/// Rewrites the camera work string so its duration is zero. Examples: x becomes
		/// x(duration=0); x(a=1) becomes x(a=1,duration=0); x(a=1,duration=0.3,b=2) becomes
		/// x(a=1,duration=0,b=2); x(duration=0.3) becomes x(duration=0). Null or empty input is
		/// returned unchanged.
		/// </summary>
		private string overrideCamParam(string str) {
			//cam=flash01(screen=100,duration=0.3,ease=linear,color=FFF0E4)
			if (!string.IsNullOrEmpty(str)) {
				int camParamIndex = str.IndexOf("(");
				if (camParamIndex < 0) {
					str += "(duration=0)";
				} else {
					camParamIndex = str.IndexOf("duration=");
					if (camParamIndex < 0) {
						str = str.Substring(0, str.Length-1) + ",duration=0)";
					} else {
						string strForward = str.Substring(0, camParamIndex);
						string strBackward = str.Substring(camParamIndex, str.Length-camParamIndex);
						int durationEndIndex = strBackward.IndexOf(",");
						if (durationEndIndex < 0) {
							str = strForward + "duration=0)";
						} else {
							str = strForward +"duration=0" + strBackward.Substring(durationEndIndex, strBackward.Length-durationEndIndex);
						}
					}
				}
			}
			return str;
		}

		/// <summary>
		/// Restores a saved position. It replays the path from row 0 to the saved idx, following
		/// jumps and the saved choices, and remembers the last non-empty bgm, cam, shader, dof and
		/// sprite per slot. The saved row then inherits whatever it leaves empty, so the screen is
		/// rebuilt as it stood. _currentIndex changes only if the saved row is reached.
		/// </summary>
		public void setContinueSceneData(csStorySaveManager saveManager) {
			string contintueIndex = saveManager.Idx;
			if (0 >= _arrayDatas.Count) {
				return;
			}

			int continueIdx = csAssistFunc.ToInt(contintueIndex);
			
			SceneData continueData = null;
			string bgmSave = null;
			string camSave = null;
			string shaderSave = null;
			string dofSave = null;

			SceneData.SpriteData[] bgSave = new SceneData.SpriteData[2];
			SceneData.SpriteData[] imgSave = new SceneData.SpriteData[7];
			SceneData.SpriteData[] efcgSave = new SceneData.SpriteData[4];
			SceneData.SpriteData[] efbgSave = new SceneData.SpriteData[2];
			SceneData.SpriteData[] heroineSave = new SceneData.SpriteData[1];
			SceneData.SpriteData[] efpSave = new SceneData.SpriteData[3];
			
			// Values are accumulated before the target test, so the saved row's own values count
			// too.
			for (int idx = 0; idx < _arrayDatas.Count; idx++) {
				SceneData data = _arrayDatas[idx];
				
				if (!string.IsNullOrEmpty(data.bgm)) {
					bgmSave = data.bgm; 
				}
				
				if (!string.IsNullOrEmpty(data.cam)) {
					camSave = data.cam; 
				}
				if (!string.IsNullOrEmpty(data.shader)) {
					shaderSave = data.shader;
				}
				if (!string.IsNullOrEmpty(data.dof)) {
					dofSave = data.dof;
				}

				for (int bgIdx = 0; bgIdx < data.bg.Length; bgIdx++) {
					if (data.bg[bgIdx] != null && !data.bg[bgIdx].IsNullOrEmpty() ) {
						bgSave[bgIdx] = data.bg[bgIdx];
					}
				}

				for (int imgIdx = 0; imgIdx < data.img.Length; imgIdx++) {
					if (data.img[imgIdx] != null && !data.img[imgIdx].IsNullOrEmpty() ) {
						imgSave[imgIdx] = data.img[imgIdx];
					}
				}

				for (int efcgIdx = 0; efcgIdx < data.ef_cg.Length; efcgIdx++) {
					if (data.ef_cg[efcgIdx] != null && !data.ef_cg[efcgIdx].IsNullOrEmpty() ) {
						efcgSave[efcgIdx] = data.ef_cg[efcgIdx];
					}
				}
				for (int efbgIdx = 0; efbgIdx < data.ef_bg.Length; efbgIdx++) {
					if (data.ef_bg[efbgIdx] != null && !data.ef_bg[efbgIdx].IsNullOrEmpty() ) {
						efbgSave[efbgIdx] = data.ef_bg[efbgIdx];
					}
				}
				for (int heroIdx = 0; heroIdx < data.heroine.Length; heroIdx++) {
					if (data.heroine[heroIdx] != null && !data.heroine[heroIdx].IsNullOrEmpty() ) {
						heroineSave[heroIdx] = data.heroine[heroIdx];
					}
				}
				for (int efpIdx = 0; efpIdx < data.ef_f.Length; efpIdx++) {
					if (data.ef_f[efpIdx] != null && !data.ef_f[efpIdx].IsNullOrEmpty() ) {
						efpSave[efpIdx] = data.ef_f[efpIdx];
					}
				}

				if (data.idx == continueIdx) {
					_currentIndex = idx;
					continueData = data;
					break;
				}

				// Jumps leave idx on the row before the target, so the loop's idx++ lands on the
				// target.
				setJumpedIndex(ref idx, saveManager, data, _arrayDatas);
			}
			
			if (continueData != null) {
				if (string.IsNullOrEmpty(continueData.bgm) && !string.IsNullOrEmpty(bgmSave)) {
					continueData.bgm = string.Copy(bgmSave);
				}
				if (string.IsNullOrEmpty(continueData.cam) && !string.IsNullOrEmpty(camSave)) {
					continueData.cam = string.Copy(camSave);
				}
				continueData.cam = overrideCamParam(continueData.cam);
				if (string.IsNullOrEmpty(continueData.shader) && !string.IsNullOrEmpty(shaderSave)) {
					continueData.shader = string.Copy(shaderSave);
				}
				if (string.IsNullOrEmpty(continueData.dof) && !string.IsNullOrEmpty(dofSave)) {
					continueData.dof = string.Copy(dofSave);
				}
				
				// A slot that no row on the path filled with a non-empty sprite is cleared.
				// Otherwise the saved row keeps its own entry or, if that entry is null, gets a
				// copy of the last sprite seen.
				for (int bgIdx = 0; bgIdx < continueData.bg.Length; bgIdx++) {
					if (bgSave[bgIdx] == null) {
						continueData.bg[bgIdx] = null;
					} else if (continueData.bg[bgIdx] == null) {
						continueData.bg[bgIdx] = SceneData.SpriteData.Copy(bgSave[bgIdx]);
					}
				}
				for (int imgIdx = 0; imgIdx < continueData.img.Length; imgIdx++) {
					if (imgSave[imgIdx] == null) {
						continueData.img[imgIdx] = null;
					} else if (continueData.img[imgIdx] == null) {
						continueData.img[imgIdx] = SceneData.SpriteData.Copy(imgSave[imgIdx]);
					}
				}

				for (int efcgIdx = 0; efcgIdx < continueData.ef_cg.Length; efcgIdx++) {
					if (efcgSave[efcgIdx] == null) {
						continueData.ef_cg[efcgIdx] = null;
					} else if (continueData.ef_cg[efcgIdx] == null){
						continueData.ef_cg[efcgIdx] = SceneData.SpriteData.Copy(efcgSave[efcgIdx]);
					}
				}
				for (int efbgIdx = 0; efbgIdx < continueData.ef_bg.Length; efbgIdx++) {
					if (efbgSave[efbgIdx] == null) {
						continueData.ef_bg[efbgIdx] = null;
					} else if (continueData.ef_bg[efbgIdx] == null){
						continueData.ef_bg[efbgIdx] = SceneData.SpriteData.Copy(efbgSave[efbgIdx]);
					}
				}
				for (int heroIdx = 0; heroIdx < continueData.heroine.Length; heroIdx++) {
					if (heroineSave[heroIdx] == null) {
						continueData.heroine[heroIdx] = null;
					} else if (continueData.heroine[heroIdx] == null){
						continueData.heroine[heroIdx] = SceneData.SpriteData.Copy(heroineSave[heroIdx]);
					}
				}
				for (int efpIdx = 0; efpIdx < continueData.ef_f.Length; efpIdx++) {
					if (efpSave[efpIdx] == null) {
						continueData.ef_f[efpIdx] = null;
					} else if (continueData.ef_f[efpIdx] == null){
						continueData.ef_f[efpIdx] = SceneData.SpriteData.Copy(efpSave[efpIdx]);
					}
				}
			}
		}

		/// <summary>
		/// Follows a row's branch during the replay. J rows jump to their link, and selection rows
		/// jump to the choice stored in the save manager if there is one. Doubt rows, unchosen
		/// selections and all other pages continue to the next row.
		/// </summary>
		public static void setJumpedIndex(ref int arIndex, csStorySaveManager saveManager, SceneData data, List<SceneData> arrayDatas) {

			switch (data.page) {
			case "J":
				string prevLink = data.link;
				arIndex = getJumpedIndex(arIndex, prevLink, arrayDatas);
				break;
			case "D":
			case "N":
				break;
			case "S":
			case "SD":
			case "SR":
			case "OS":

				string oldSelectId = saveManager.getOldSelectedLink(data.action_id);
				if (!string.IsNullOrEmpty(oldSelectId) ) {
					arIndex = getJumpedIndex(arIndex, oldSelectId, arrayDatas);
				}
				break;
			}
		}
		/// <summary>
		/// Returns the index just before the first later row whose small_id equals link. Example:
		/// starting from 4, if row 7 matches, the result is 6. With no match the result is Count -
		/// 1, which ends the caller's loop. The first read is arIndex + 1, so a row must exist
		/// after arIndex.
		/// </summary>
		private static int getJumpedIndex(int arIndex, string link, List<SceneData> arrayDatas) {
			int nextIdx = arIndex + 1;
			SceneData nextData = arrayDatas[nextIdx];
			
			while (!nextData.small_id.Equals(link)) {
				
				arIndex += 1;
				
				nextIdx = arIndex + 1;
				
				if (nextIdx >= arrayDatas.Count) {
					break;
				}
				nextData = arrayDatas[nextIdx];
			}

			return arIndex;
		}

		/// <summary>
		/// Gives object names for slots 1 to 7; any other value, including 0 and 100, gives null.
		/// </summary>
		public string CurrentImgObjName(){
			string ret = null;
			switch(_uImgNo){
			case 1: ret = "IMG_1"; break;
			case 2: ret = "IMG_2"; break;
			case 3: ret = "IMG_3"; break;
			case 4: ret = "IMG_4"; break;
			case 5: ret = "IMG_5"; break;
			case 6: ret = "IMG_6"; break;
			case 7: ret = "IMG_7"; break;
			default: break;
			}
			return ret;
		}
		public byte CurrentShowImgCount() {
			byte imgCnt = 0;
			foreach (SceneData.SpriteData data in _img) {
				// NONEの時をImgCountに含まないように
				if (data != null && !data.IsNullOrEmpty() && !data.isNone()) {

					imgCnt++;

				}
			}
			return imgCnt;
		}

		/// <summary>
		/// DOUBT pages count as success and NEUTRAL_DOUBT as neutral; every other page counts as
		/// failed.
		/// </summary>
		public DoubtResult CheckDoubt() {
			DoubtResult ret = DoubtResult.Failed;

			if(Page==PageType.DOUBT) ret = DoubtResult.Success;
			if(Page==PageType.NEUTRAL_DOUBT) ret = DoubtResult.Neutral;

			return ret;
		}

		/// <summary>
		/// USERNAME1 takes the last name and USERNAME2 the first name.
		/// </summary>
		public void replaceUserNameContent(string firstName, string lastName) {
			_content = _content.Replace("USERNAME1", lastName);
			_content = _content.Replace("USERNAME2", firstName);
		}

		/// <summary>
		/// Also rewrites every row in the shared list, so rows not yet loaded show the entered
		/// name. Every row's content must be non-null.
		/// </summary>
		public void replaceUserNameScenario(string firstName, string lastName) {
			replaceUserNameContent(firstName, lastName);
			foreach (SceneData data in _arrayDatas) {
				data.content = data.content.Replace("USERNAME1", lastName);
				data.content = data.content.Replace("USERNAME2", firstName);
			}
		}

		/// <summary>
		/// Runs strSubRegex with the patterns for bracketed upper-case hex colour codes and for the
		/// [-] tag.
		/// </summary>
		private string strSubColorCode() {
			if (string.IsNullOrEmpty(Content)) {
				return string.Empty;
			}
			string retStr = Content;
			retStr = csAssistFunc.strSubRegex(retStr, @"\[[0-9A-F]+\]");
			retStr = csAssistFunc.strSubRegex(retStr, @"\[-\]");

			return retStr;
		}
		private string strSubCode() {
			if (string.IsNullOrEmpty(Content)) {
				return string.Empty;
			}
			string retStr = strSubColorCode();
			retStr = csAssistFunc.strSubRegex(retStr, @"@[f:][0-9]+@");
			retStr = strSubDoubtHintCode(retStr);

			return retStr;
		}

		private string strSubDoubtHintCode(string text) {
			if (string.IsNullOrEmpty(text)) {
				return string.Empty;
			}

			text = text.Replace("@d:@", string.Empty);

			return text;
		}

		/// <summary>
		/// True when fewer than 10 characters remain once the markup is removed.
		/// </summary>
		public bool checkMinStrCnt() {
			return _cntEnableContnetLength < 10;
		}

		/**
		 * get target sceneData : img UChar No
		 */
		public int getImgUCharNo(int imgIndex) {
			// Looks up the slot's image key in StrMgr.Imgs. It returns 0 for an empty slot, an
			// empty key or an entry without u_char_no; imgIndex must be 0 to 6.
			Dictionary<string,string> dic = getImgDic(Img[imgIndex]);
			if(dic == null)
				return 0;
			
			if(dic != null && dic.ContainsKey("u_char_no")){
				int charNo = csAssistFunc.ToInt(dic["u_char_no"]);
				return charNo;
			}
			return 0;
		}
		
		/**
		 * get target sceneData : get Dictionary from StrMgr.Imgs
		 */
		private Dictionary<string,string> getImgDic(SceneData.SpriteData data) {
			// Returns the dictionary only when it contains u_char_no, so callers get null for
			// every other entry.
			if(data==null)
				return null;

			if(string.IsNullOrEmpty(data.imgKey))
				return null;

			Dictionary<string,string> dic = C.GM().StrMgr.Imgs.getDic(data.imgKey);
			
			if(dic != null && dic.ContainsKey("u_char_no")){
				return dic;
			}
			return null;
		}
		
		/**
		 *  get target sceneData : heroine UChar No
		 */
		public int getImgUCharNoHero() {
			// Same lookup as getImgUCharNo, applied to the heroine sprite.
			Dictionary<string,string> dic = getImgDic(_heroine);
			if(dic == null)
				return 0;
			
			if(dic != null && dic.ContainsKey("u_char_no")){
				int charNo = csAssistFunc.ToInt(dic["u_char_no"]);
				return charNo;
			}
			return 0;
		}

		/// <summary>
		/// Sprite in the speaking image slot, or null when the row names no slot.
		/// </summary>
		public SceneData.SpriteData GetCurrentSpriteData(){
			if (IsUImgNoIsIndex)  {
				return Img[UImgNoToIndex];
			}
			return null;
		}

		public csStoryDoubtPhaseController.DoubtType GetDrawDoubtType() {
			if(Page==PageType.DOUBT) {
				return csStoryDoubtPhaseController.DoubtType.DoubtTrue;
			}
			if (Page == PageType.NEUTRAL_DOUBT) {
				return csStoryDoubtPhaseController.DoubtType.DoubtNeutral;
			}
			return csStoryDoubtPhaseController.DoubtType.DoubtFalse;
		}

		public bool isDoubt { get{
				csStoryDoubtPhaseController.DoubtType doubtType = GetDrawDoubtType();
				return (!(doubtType == csStoryDoubtPhaseController.DoubtType.DoubtFalse));
			}
		}

		/// <summary>
		/// Distinct animation names across all rows, preloaded in Start and after a reload. With no
		/// names at all it returns null rather than an empty set.
		/// </summary>
		public HashSet<string> GetAnimations() {
			if (_arrayDatas != null && 0 < _arrayDatas.Count) {
				List<SceneData> needAnimDatas = _arrayDatas.FindAll(x => !string.IsNullOrEmpty(x.animation));
				if (0 < needAnimDatas.Count) {
					HashSet<string> anims = new HashSet<string>();
					foreach (SceneData sceneData in needAnimDatas) {
						anims.Add(sceneData.animation);
					}
					return anims;
				}
			}

			return null;
		}

		/// <summary>
		/// Collects rows in which any bg, img, effect or heroine sprite uses the key as full name,
		/// mouth name, or front or rear file name. Button sprites are not searched, and the two
		/// breaks add each row at most once.
		/// </summary>
		public List<SceneData> GetSceneDatasUsingResource(string key) {
			if (key == null) {
				return null;
			}
			List<SceneData> result = new List<SceneData>();
			foreach(SceneData sceneData in _arrayDatas) {
				int preCount = result.Count;
				List<SceneData.SpriteData[]> list = new List<SceneData.SpriteData[]> ();
				list.Add(sceneData.bg);
				list.Add(sceneData.img);
				list.Add(sceneData.ef_cg);
				list.Add(sceneData.ef_bg);
				list.Add(sceneData.heroine);
				list.Add(sceneData.ef_f);
				
				foreach (SceneData.SpriteData[] spriteDatas in list) {
					foreach(SceneData.SpriteData data in spriteDatas) {
						if (data == null) {
							continue;
						}
						if ((data.Fullname != null && key.Equals(data.Fullname)) || (data.FullnameMouse != null && key.Equals(data.FullnameMouse))) {
							result.Add(sceneData);
							break;
						} else if ( (data.frontImgFilename != null && key.Equals(data.frontImgFilename)) || (data.rearImgFilename != null && key.Equals(data.rearImgFilename))) {
							result.Add(sceneData);
							break;
						}
					}
					if (preCount != result.Count) {
						break;
					}
				}
			}
			return result;
		}

		private void addSpriteDataToList(List<SceneData.SpriteData> list, SceneData.SpriteData[] datas) {
			if (!object.ReferenceEquals(datas, null)) {
				foreach (SceneData.SpriteData data in datas) {
					if (!object.ReferenceEquals(data, null)) {
						list.Add(data);
					}
				}
			}
		}

		/// <summary>
		/// Fills the list with the sprites on screen now plus the raw sprites of the row at
		/// _currentIndex. Once setPage has advanced the cursor, that index is the next row, so
		/// Update can preload it while the player reads.
		/// </summary>
		public void setNextRowResources(List<SceneData.SpriteData> list) {
			list.Clear();

			addSpriteDataToList(list, _bg);
			addSpriteDataToList(list, _img);
			addSpriteDataToList(list, _efBg);
			addSpriteDataToList(list, _efCg);
			addSpriteDataToList(list, _efFront);
			addSpriteDataToList(list, new SceneData.SpriteData[] { _heroine });

			if (object.ReferenceEquals(_arrayDatas, null) || _arrayDatas.Count == 0) {
				return;
			}
			if (_arrayDatas.Count <= _currentIndex) {
				return;
			}
			int nextIdx = _currentIndex;
			if (object.ReferenceEquals(_arrayDatas[nextIdx], null)) {
				return;
			}
			addSpriteDataToList(list, _arrayDatas[nextIdx].bg);
			addSpriteDataToList(list, _arrayDatas[nextIdx].img);
			addSpriteDataToList(list, _arrayDatas[nextIdx].ef_bg);
			addSpriteDataToList(list, _arrayDatas[nextIdx].ef_cg);
			addSpriteDataToList(list, _arrayDatas[nextIdx].ef_f);
			addSpriteDataToList(list, _arrayDatas[nextIdx].heroine);
		}

		public void showDebug(){
			MyDebug.LogFotmat("arrayDatas = @@, curIdx = @@, isHaveData = @@, _idx = @@, _page = @@, link = @@,content = @@, animation = @@, sound = @@, bgm = @@, vib = @@, uCharNo = @@, uCharNo2 = @@,viewtype = @@, uImgNo = @@",
			                  _arrayDatas,_currentIndex,_isHaveData,_idx,_page,_link,_content,
			                  _animation,_sound,_bgm,_isVibe,_uCharNo,_uCharNo2,_viewType,_uImgNo);
		}
	}

	
	/// <summary>
	/// Panels whose draw calls are rebuilt after each drawing step in drawSetting.
	/// </summary>
	[SerializeField] private UIPanel[] _panels = null;

	[SerializeField] private csSelectObj _selectObj = null;
	[SerializeField] private csStoryAnimation _storyAni = null;
	[SerializeField] private csStoryDraw _draw = null;
	[SerializeField] private csStoryUserStatusView _userStatusView = null;
	[SerializeField] private csStoryCameraWork _cameraWork = null;
	[SerializeField] private csStoryDoubtPhaseController _doubtPhaseController = null;
	[SerializeField] private csStoryMenuBase _optionMenu = null;
	private csHpChargePopupBase _chargePopup = null;
	[SerializeField] private SelectiveBlurEffect _blurEf = null;

	/// <summary>
	/// Target idx for the resource list's jump, -1 when there is none. It is reset only when
	/// reached, and while set it turns super skip back on after each update.
	/// </summary>
	private int _superSkipTargetIdx = -1;
	/// <summary>
	/// Target idx typed into the debug jump input, -1 when there is none; cleared once the skip
	/// reaches it.
	/// </summary>
	private int _superSkipTargetIdx2 = -1;

	/// <summary>
	/// While either list exists, checkPopupShowing reports a popup, which blocks input.
	/// </summary>
	private csStoryResourceList _storyResourceList = null;
	private csStorySioriList _storySioriList = null;


	public csStorySaveManager SaveMgr { get { return _saveManager; } }
	public T GetSaveManager<T>() where T:class { return (_saveManager as T); }

	public T GetStoryDatas<T>() where T:class { return (_storyDatas as T); }

	public List<SceneData> ListStoryData { get { return _listStoryData;} }

	public List<SelectData> ListSelectData { get { return _selectData;} }

	public csStoryDataManager DataManager { get { return _storyDataManager; } }
	public csStoryResourceLoadManager ResourceLoadManager { get { return _resourceLoadmanager; } }

	private RowData _rowData = new RowData();
	public RowData Row { get { return _rowData; } }

	/// <summary>
	/// Taken from the previous scene id in receiveEndSceneProcMoney and passed to the charge popup.
	/// </summary>
	private string _oldSceneNum = string.Empty;
	/// <summary>
	/// Skip counts as on when either the local skip toggle or the game-wide SkipON setting is on.
	/// </summary>
	public bool IsSkip { get { return _isSkipToSel||GM.GameInfo.SkipON; } }

	/// <summary>
	/// Set when a story animation has started a fade and cleared by evFinishedAnimation. While it
	/// is set, drawSetting waits in STEP_02 and UpdateToStoryCoroutine waits before loading the
	/// next row.
	/// </summary>
	private bool _isFadeNow = false;
	public bool isFadeNow{ get{ return _isFadeNow; } }

	public bool isSelectNow{ get{ return _selectObj.IsWaitForSelect; } }

	/// <summary>
	/// Set by OnDoubt while the doubt effect plays and cleared in evReadyDoubtFailMessage; it
	/// blocks advancing in the meantime.
	/// </summary>
	private bool _isDoubtEffectNow = false;
	public bool isDoubtEffectNow{ get{ return _isDoubtEffectNow; } }

	/// <summary>
	/// boolAutoPlayOn is the user setting. boolAutoPlay is whether auto-advance is active right
	/// now, and can be switched off while the setting stays on.
	/// </summary>
	private bool boolAutoPlay = false;
	private bool boolAutoPlayOn = false;

	public bool BoolAutoPlayOn { get { return boolAutoPlayOn; } }
	/// <summary>
	/// Applies only on a change and sets both flags, so turning the setting on also resumes
	/// auto-advance.
	/// </summary>
	public void setSettingAutoPlay(bool flag) {
		if (boolAutoPlayOn != flag) {
			boolAutoPlayOn = boolAutoPlay = flag;
		}
	}

	/// <summary>
	/// Has no effect while the setting is off, so auto-advance cannot start without it.
	/// </summary>
	public void setAutoPlay(bool flag) {
		if (boolAutoPlayOn) {
			boolAutoPlay = flag;
		}
	}

	/// <summary>
	/// Fast maps to 35 and normal to 20; csStoryDraw.setMessageSpeed decides what the number means.
	/// </summary>
	public void setSettingMessageSpeed(bool isFast) {
		int speed = 0;
		if (isFast) {
			speed = 35;
		} else {
			speed = 20;
		}

		setSettingMessageSpeed(speed);
	}
	public void setSettingMessageSpeed(int speed) {
		_draw.setMessageSpeed(speed);
	}

	public bool IsBlurAnimationNow { get { return (_draw.BlurMgr != null) ? _draw.BlurMgr.IsAnimationNow : false; } }



	/// <summary>
	/// True from the start of an auto-advance delay until updateToStoryForWait or updateToStory
	/// resets it; it keeps a second delay from starting.
	/// </summary>
	private bool _waitAutoDelay = false;

	public csStoryAnimation StoryAni { get { return _storyAni; } }
	public csStoryDraw Draw { get{ return _draw; } }
	public csStoryUserStatusView UserStatusView { get{ return _userStatusView; } }
	public csStoryCameraWork CameraWork { get{ return _cameraWork; } }
	public csStoryDoubtPhaseController DoubtPhaseController { get{ return _doubtPhaseController; } }
	public csStoryMenuBase OptionMenu { get{ return _optionMenu; } }


	/// <summary>
	/// Takes the story data and flags from the swap data, hooks the animation, camera, doubt and
	/// option events, and creates the resource load manager. Everything is skipped when GM is null.
	/// </summary>
	protected override void Awake () {

		base.Awake();

		if (GM == null) {

			return;
		}


		csStorySwapData swd = GM.CheckSwapData<csStorySwapData>();
		if (swd != null) {
			_storyDatas = swd.StoryData;
			_listStoryData = _storyDatas.getDataList();
			_selectData = _storyDatas.getSelectList();
			_storyDataManager = swd.StoryDataManager;
			_storyType = (StoryType)swd.SceneInitType;
			_isUsedTicket = swd.IsUsedHPTicket;
			_usedHp = swd.usedHp;
			showBottomMessage(_isUsedTicket);
		}

		_draw.Init(_storyDataManager);

		_bgmManager = gameObject.GetComponent<csStoryBgmManager>();

		_storyAni.evFinishedAnimation += evFinishedAnimation;

		_cameraWork.TalkChars = _draw.TalkChars;
		_cameraWork.evCameraWorkEnd += evCameraWorkEnd;

		_doubtPhaseController.evDoubtEnd += evDoubtEnd;

		// The status view and the option menu come from ObjectPage; option events are connected
		// only when the view provides a menu.
		if (ObjectPage != null) {
			_userStatusView = ObjectPage.GetComponent<csStoryUserStatusView>();
			_userStatusView.Story = this;
			_optionMenu = _userStatusView.OptionMenu;
			if (_optionMenu != null) {
				_optionMenu.evOptionHistory += evOptionHistory;
				_optionMenu.evOptionAbort += evOptionAbort;
				_optionMenu.evOptionSliderValueChanged += evOptionSliderValueChanged;
				_optionMenu.evOptionToggleValueChanged += evOptionToggleValueChanged;
				_optionMenu.evOptionToggleValueChangedWithOption += evChangedOption;
			} else {
			}
		}

		if (_resourceLoadmanager == null) {
			initResourceLoadManager();
		}

		_rowData.Story = this;
	}

	/// <summary>
	/// Adds the loader component once and routes its completion to evFinishedLoadRes. Init receives
	/// the data manager taken from the swap data, so this must run after Awake has set that
	/// manager.
	/// </summary>
	private void initResourceLoadManager() {
		if(_resourceLoadmanager == null) {
			_resourceLoadmanager = gameObject.AddComponent<csStoryResourceLoadManager>();
			_resourceLoadmanager.evFinished += evFinishedLoadRes;
			_resourceLoadmanager.Init(_storyDataManager);
		}
	}


	/// <summary>
	/// Order matters here. The cursor is reset and moved to row 0 by setPage before any save is
	/// applied, so setContinueSceneData can then move it to the saved row. OnUpdateToStory plays
	/// whichever row the cursor finally points at.
	/// </summary>
	protected override void Start () {
		base.Start();

		setSettingAutoPlay(GM.GameInfo.AutoPlay);

		_saveManager.SceneMasterId = _storyDatas.SceneMasterId;
		
		_isPlayText = false;

		_draw.updatePositions(_storyDatas.ListUsedPosKey);
		
		_rowData.setFirstRow(_listStoryData);

		DEBUG_LOG_PRE_IDX.Clear();
		
		setPage();

		_storyAni.loadAnimations(Row.GetAnimations());

		// MAINSTORY_SIORI fills the save manager from the story data's siori data. Other types
		// load the saved file and keep it only when it belongs to this scene. In both cases a save
		// whose idx has no row here is reset.
		if (_storyType == StoryType.MAINSTORY_SIORI) {
			csStorySaveManagerDetect saveMgrDetect = this.GetSaveManager<csStorySaveManagerDetect>();
			SioriDataDetect sioriData = _storyDatas.getSioriData<SioriDataDetect>();
			saveMgrDetect.loadFromSiori(_storyDatas.SceneMasterId, sioriData.sioriSceneIdx, sioriData.sioriSelectInfo, sioriData.sioriSelectLinks, string.Empty, string.Empty);

			if (_rowData.checkEnableSavedata(_saveManager.Idx)) {
				_rowData.setContinueSceneData(_saveManager);
			} else {
				_saveManager.reset();
			}
		} else {
			if (_saveManager.load()) {
				if(_saveManager.SceneMasterId.Equals(_storyDatas.SceneMasterId) && _rowData.checkEnableSavedata(_saveManager.Idx)) {
					_rowData.setContinueSceneData(_saveManager);
				} else {
					_saveManager.reset();
				}
			} else {
				// not yet play mode (file not load)
			}
		}
		// Set again because load may have replaced it with the id found in the saved file.
		_saveManager.SceneMasterId = _storyDatas.SceneMasterId;

		OnUpdateToStory();

		_isFinishedNextResLoad = false;

		// iTween calls updateVal with values from 0 to 3 and back, one second each way, without
		// end, which keeps the blur power moving.
		Hashtable ht = new Hashtable();
		ht.Add("from", 0f);
		ht.Add("to", 3f);
		ht.Add("time", 1f);
		ht.Add("onupdate", "updateVal");
		ht.Add("easetype", "linear");			// 線形 | linear
		ht.Add("looptype", iTween.LoopType.pingPong);
		iTween.ValueTo(gameObject, ht);

		if (C.IsTestPlayTimeTracking) {
			_testPlayTime = Time.time;
		}

		// Test aid: lists resources that failed to load in a popup, then clears the list.
		if (C.IsShowStoryDataManagerDebugLog) {
			if (_storyDataManager.listFailLoadList.Count > 0) {
				string str = string.Empty;
				foreach (string name in _storyDataManager.listFailLoadList) {
					str += name + "\n";
				}
				csPopup.showPopupLScroll(ePOPUP_TYPE.OK, "NOT FOUND RESOURCES LIST", str);
			}
			_storyDataManager.listFailLoadList.Clear();
		}
		_userStatusView.resetTitles();

		// Background downloads begin three seconds later through resourceDownloadDelay.
		StartCoroutine(resourceDownloadDelay());
	}

	/// <summary>
	/// Configures the downloader once (DownloadMaxCount 1, download only, retry mode) and queues
	/// every entry of the after-download list at screen size. Each call queues the whole list
	/// again.
	/// </summary>
	private void startResourcesDownloadStart() {
		if (_downloadManager == null) {
			_downloadManager = gameObject.AddComponent<csDownloadManager>();
			_downloadManager.DownloadMaxCount = 1;
			_downloadManager.IsDownloadOnly = true;
			_downloadManager.IsSameFileOK = false;
			_downloadManager.IsRetryMode = true;
		}
		List<csStoryImageInfo> list = _storyDatas.getAfterDownloadList();
		foreach (csStoryImageInfo info in list) {
			_downloadManager.addDownloadStoryTexture(info.Url, info.Path, info.FilenameWithEx, info.Version, (int)C.kSC_WIDTH, (int)C.kSC_HEIGHT, gameObject);
		}
	}


	/// <summary>
	/// Called by name from the iTween set up in Start.
	/// </summary>
	public void updateVal(float val) {
		_blurEf.blurPower = val;
	}

	/// <summary>
	/// Detaches the camera, loader and option handlers, stops downloads and clears the story data
	/// manager.
	/// </summary>
	private void OnDestroy() {
		if (_cameraWork != null) {
			_cameraWork.evCameraWorkEnd -= evCameraWorkEnd;
		}
		if (_resourceLoadmanager != null) {
			_resourceLoadmanager.evFinished -= evFinishedLoadRes;
		}
		if (_downloadManager != null) {
			_downloadManager.stopAllDownload();
			_downloadManager = null;
		}

		if(_optionMenu != null) {
			_optionMenu.evOptionSliderValueChanged -= evOptionSliderValueChanged;
			_optionMenu.evOptionToggleValueChanged -= evOptionToggleValueChanged;
			_optionMenu.evOptionToggleValueChangedWithOption -= evChangedOption;
		}

		_storyDatas = null;
		
		_storyDataManager.clearData();
		_storyDataManager = null;
	}


	/// <summary>
	/// Saves progress when the app is paused; resuming does nothing here.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus){
			_saveManager.save();
		}
	}

	/// <summary>
	/// Debug-mode buttons stacked down the right edge: toggle skip, start super skip, reload the
	/// next scene, and exit to home. The first button sits four button heights below the top.
	/// </summary>
	void OnGUI(){
		if (GM.bDebugMode) {
			float scW = Screen.width;
			float base_x = 0;
			float base_y = 0;
			float btnSize = 80f;
			float btnW = 50f;
			float btnH = 50f;

			base_y += btnH;
			base_y += btnH;
			base_y += btnH;
			base_y += btnH;
			
			base_x = scW - btnSize;
			if (GUI.Button(new Rect(base_x, base_y, btnW, btnH), (_isSkipToSel?"SKIPON":"SKIPOFF"))) {
				if (_isSkipToSel) {
					_isSkipToSel = false;
				} else {
					_isSkipToSel = true;
				}
			}
			
			base_y += btnH;
			if (GUI.Button(new Rect(base_x, base_y, btnW, btnH), "SUPERSKIP")) {
				if (!_isSuperSkip) {
					_isSuperSkip = true;
				}
			}
			
			base_y += btnH;
			if (GUI.Button(new Rect(base_x, base_y, btnW, btnH), "RELOAD")) {
				loadStoryNextScene();
			}
			
			base_y += btnH;
			if (GUI.Button(new Rect(base_x, base_y, btnW, btnH), "EXIT")) {
				OnMoveToHome(false);
			}
		}
	}

	/// <summary>
	/// _isDrawing is set when a row starts drawing and cleared when the next row's preload
	/// finishes, or at once on non-PLAY pages. While it is set, Update and updateToStory do not
	/// advance.
	/// </summary>
	public bool IsDrawing { get { return _isDrawing; } }
	private bool _isDrawing = false;
	/// <summary>
	/// Keeps Update from starting a second preload while one is running.
	/// </summary>
	private bool _isResourcesLoading = false;

	/// <summary>
	/// Update has two halves. While a row plays, drawSetting steps its phases. Otherwise, once the
	/// row is drawn and input is allowed, the next row's sprites are preloaded, and Update returns
	/// early until that load completes. After that it chooses one way to advance: super skip, skip,
	/// auto-play with its delay, a controller-driven auto-advance, or the Space key.
	/// </summary>
	protected override void Update() {
		base.Update();

		// phase process
		if (_isPlayText) {
			drawSetting();
		} else {

			// Update check
			bool isUpdateEnable = checkUpdateEnable() && Draw.isTypeEffectDone();
			if (_isDrawing && isUpdateEnable && !_isResourcesLoading) {
				
				// start next phase
				if (boolAutoPlay && !_waitAutoDelay) {
					// Auto-play starts its delay now, so the reading time overlaps with the
					// preload.
					upateAutoToStory();
				}
				_isFinishedNextResLoad = false;
				_isResourcesLoading = true;
				// Only PLAY pages preload. Other pages drop _isDrawing at once so they do not wait
				// for a load that never starts.
				if (Row.Page == PageType.PLAY) {
					Row.setNextRowResources(_listCurrentRowSpriteData);
					_resourceLoadmanager.startLoadFromStory(_listCurrentRowSpriteData, kKEY_RES_LOAD_UPDATE);
				} else {
					// スキップで読むページをここに到達しないように改善するまで暫定対処
					_isResourcesLoading = false;
					_isFinishedNextResLoad = false;
					_isDrawing = false;
				}
			}
		}
		// While a row is drawing or preloading nothing advances, though in skip modes
		// checkTypeEffect is still called every frame.
		if (_isDrawing) {
			if (_isSuperSkip || _isSkipToSel || GM.GameInfo.SkipON) {
				_draw.checkTypeEffect();
			}
			return ;
		}

		if (!checkUpdateEnable()) {
			return ;
		}

		// Skip process
		if (_isSuperSkip) {
			skipProc();
		} else if (_isSkipToSel || GM.GameInfo.SkipON) {
			skipProc();
		} else if (boolAutoPlay && _draw.isTypeEffectDone()) {
			if (_waitAutoDelay) {
				updateToStoryForWait();
			} else {
				upateAutoToStory();
			}
		} else if (_waitAutoDelay) {
			updateToStoryForWait();
		} else {
			// 動作終了までクリックさせない?
			switch(Row.ControllType) {
			case ControllType.AUTOPLAY:
			case ControllType.AUTOPLAY_DISABLE_TOUCH:
			case ControllType.ADD_MESSAGE_DOUBT_FAIL:
				// AUTOPLAY-type rows advance 0.5 seconds after typing ends.
				if(_draw.isTypeEffectDone()) {
					updateAutoSkip(0.5f);
				}
				break;
			case ControllType.WAIT_CAM_AUTOPLAY:
				// mode loop (0)ではカメラが完了しないので分けないとならない...
					if(!_cameraWork.IsAnimating && (_cameraWork.CamInfo.LoopType==iTween.LoopType.none)) {
						updateAutoSkip(0.5f);
					}
				break;
			// Same camera wait as WAIT_CAM_AUTOPLAY, but with no delay after it.
			case ControllType.WAIT_CAM_AUTOPLAY_NODELAY:
					if(!_cameraWork.IsAnimating && (_cameraWork.CamInfo.LoopType==iTween.LoopType.none)) {
						updateAutoSkip(0f);
					}
				break;
			case ControllType.WAIT_IMG1_AUTOPLAY:
			case ControllType.WAIT_IMG2_AUTOPLAY:
			case ControllType.WAIT_IMG3_AUTOPLAY:
			case ControllType.WAIT_IMG4_AUTOPLAY:
			case ControllType.WAIT_IMG5_AUTOPLAY:
			case ControllType.WAIT_IMG6_AUTOPLAY:
			case ControllType.WAIT_IMG7_AUTOPLAY:
			case ControllType.WAIT_EF_BG1_AUTOPLAY:
			case ControllType.WAIT_EF_BG2_AUTOPLAY:
			case ControllType.WAIT_EF_CG1_AUTOPLAY:
			case ControllType.WAIT_EF_CG2_AUTOPLAY:
			case ControllType.WAIT_EF_CG3_AUTOPLAY:
			case ControllType.WAIT_EF_CG4_AUTOPLAY:
			case ControllType.WAIT_EF_F1_AUTOPLAY:
			case ControllType.WAIT_EF_F2_AUTOPLAY:
			case ControllType.WAIT_EF_F3_AUTOPLAY:
			case ControllType.WAIT_BG1_AUTOPLAY:
			case ControllType.WAIT_BG2_AUTOPLAY:
				// Advances 0.5 seconds after csStoryDraw reports that the sprite named by the
				// controller has stopped animating.
				if (!_draw.isAnimaationingSsSprite(Row.ControllType)) {
					updateAutoSkip(0.5f);
				}
				break;
			}

			// The Space key advances through skipProc, still subject to the gates checked above.
			if (Input.GetKeyDown(KeyCode.Space)) {
				skipProc();
			}
		}
	}

	/// <summary>
	/// True once the next row's sprites are preloaded; playText then skips LOAD_RES and goes
	/// straight to STEP_01. Cleared whenever a preload starts.
	/// </summary>
	private bool _isFinishedNextResLoad = false;

	/// <summary>
	/// Resumes whichever wait issued the load. The first load of a row moves on to STEP_01, a
	/// preload reopens input and marks the next row as ready, and a doubt-fail image lets the
	/// inserted row play.
	/// </summary>
	private void evFinishedLoadRes(string key) {
		switch (key) {
		case kKEY_RES_LOAD_FIRSTTIME:
			_playPhase = PLAY_PHASE.STEP_01_PLAY_01;
			break;
		case kKEY_RES_LOAD_UPDATE:
			_isDrawing = false;
			_isResourcesLoading = false;
			_isFinishedNextResLoad = true;
			break;
		case kKEY_RES_LOAD_DOUBTS:
			evReadyDoubtFailMessage();
			break;
		}
	}

	/// <summary>
	/// Phases of drawing one row, stepped by drawSetting; NONE means no row is in progress.
	/// </summary>
	public enum PLAY_PHASE {
		NONE = 0,
		LOAD_RES,								// 読み込
		LOAD_RES_WAIT,
		RELEASE_RES,							// 不要リソース消去
		RELEASE_RES_WAIT,
		STEP_01_PLAY_01,						// カメラワーク・エフェクト描画・
		STEP_02_WAIT_CAM,						// カメラワーク遷移終了待ち
		STEP_03_PLAY_02,						// Label表示
		STEP_04_END,							// 演出再生を終了
	}
	private PLAY_PHASE _playPhase = PLAY_PHASE.NONE;

	/// <summary>
	/// Sprites of the row being drawn. They are sent to the loader, used later to release what the
	/// row no longer needs, and refilled by the preload in Update.
	/// </summary>
	private List<SceneData.SpriteData> _listCurrentRowSpriteData = new List<SceneData.SpriteData> ();

	/// <summary>
	/// Runs one phase per call from Update. LOAD_RES waits for evFinishedLoadRes and STEP_02 waits
	/// for a fade. The last three phases take one frame each before _isPlayText is cleared and the
	/// next row can be requested.
	/// </summary>
	private void drawSetting() {

		switch(_playPhase){
		case PLAY_PHASE.LOAD_RES:

			_isDrawing = true;
			_listCurrentRowSpriteData.Clear ();
			foreach (var data in _rowData.Bg) {
				if(!object.ReferenceEquals (data, null))
					_listCurrentRowSpriteData.Add (data);
			}
			foreach (var data in _rowData.Img) {
				if(!object.ReferenceEquals (data, null))
					_listCurrentRowSpriteData.Add (data);
			}
			foreach (var data in _rowData.EfBg) {
				if(!object.ReferenceEquals (data, null))
					_listCurrentRowSpriteData.Add (data);
			}
			foreach (var data in _rowData.EfCg) {
				if(!object.ReferenceEquals (data, null))
					_listCurrentRowSpriteData.Add (data);
			}
			foreach (var data in _rowData.EfFront) {
				if(!object.ReferenceEquals (data, null))
					_listCurrentRowSpriteData.Add (data);
			}
			if(!object.ReferenceEquals (_rowData.Heroine, null))
				_listCurrentRowSpriteData.Add (_rowData.Heroine);

			// The phase is set before the load starts: if the loader reported completion inside
			// startLoadFromStory, setting it afterwards would overwrite STEP_01 and stall the row.
			_playPhase = PLAY_PHASE.LOAD_RES_WAIT;
			_resourceLoadmanager.startLoadFromStory(_listCurrentRowSpriteData, kKEY_RES_LOAD_FIRSTTIME);

			break;
		case PLAY_PHASE.RELEASE_RES:

			_playPhase = PLAY_PHASE.RELEASE_RES_WAIT;
			// Releases loaded resources that are not in the current list; the next phase ends the
			// row.
			_resourceLoadmanager.differenceResRelease(_listCurrentRowSpriteData);

			break;
		case PLAY_PHASE.RELEASE_RES_WAIT:

			_isPlayText = false;
			_playPhase = PLAY_PHASE.NONE;
			break;

		case PLAY_PHASE.STEP_01_PLAY_01:

			_isDrawing = true;
			_isDidCam = false;
			var camInfo = GM.StrMgr.Cameraworks.GetCamerawork(_rowData.Cam);

			// The camera targets the speaking image slot, or slot 0 when the row names none.
			_cameraWork.UImgIdx = Row.IsUImgNoIsIndex ? Row.UImgNoToIndex : 0;
			_draw.setCamDelay(camInfo);
			_draw.setViews ();
			_draw.drawBG ();
			_draw.drawEfBg ();
			_draw.drawCh ();
			_draw.drawEfCg ();
			_draw.drawHeroine ();
			// A zero-duration camera work runs now, before the label; every other camera work runs
			// in STEP_03.
			if (camInfo != null && camInfo.Duration == 0) {
				_cameraWork.CameraWorkFromInfo(camInfo);
				_isDidCam = true;
			}
			// If the row's animation starts with a fade, the label is hidden and the row waits in
			// STEP_02 until evFinishedAnimation clears _isFadeNow.
			if (_storyAni.startAnimationStart(Row.AnimationStr, Row, _storyDatas, _saveManager)) {
				_isFadeNow = true;
				_draw.hideLabel();
			}

			_playPhase = PLAY_PHASE.STEP_02_WAIT_CAM;
			
			if(_isFadeNow) {
				// wait フェード
			} else {
				// Without a fade, STEP_03 runs inside this same call, and the phase ends up at
				// STEP_04_END.
				_playPhase = PLAY_PHASE.STEP_03_PLAY_02;
				drawSetting();
			}
			if (_draw.BlurMgr != null) {
				_draw.BlurMgr.setDOF(_rowData.DOF);
			}

			if (_panels != null) {
				foreach(UIPanel p in _panels) {
					p.RebuildAllDrawCalls();
				}
			}

			break;
		case PLAY_PHASE.STEP_02_WAIT_CAM:

			if(!_isFadeNow) {
				_playPhase = PLAY_PHASE.STEP_03_PLAY_02;
			}

			break;
		case PLAY_PHASE.STEP_03_PLAY_02:

			_draw.drawEffectFront ();

			if (_draw.BlurMgr != null) {
				_draw.BlurMgr.setDOFFontOn();
			}

			playSound ();
			playVibe ();
			if (!_isDidCam) {
				var camInfo2 = GM.StrMgr.Cameraworks.GetCamerawork(_rowData.Cam);
				_cameraWork.CameraWorkFromInfo(camInfo2);
			}
			_rowData.IsNewRow = false;
			_draw.drawLabel ();
			// setPage runs only when no finish animation started; otherwise the cursor is not
			// advanced here.
			if (_storyAni.startAnimationFinish(Row.AnimationStr, Row, _storyDatas, _saveManager)) {
				_isFadeNow = true;
			}
			else {
				// Moves the cursor past this row now, so the preload in Update fetches the next
				// row's sprites.
				setPage();
			}

			_playPhase = PLAY_PHASE.STEP_04_END;

			if (_panels != null) {
				foreach(UIPanel p in _panels) {
					p.RebuildAllDrawCalls();
				}
			}

			break;
		case PLAY_PHASE.STEP_04_END:

			_playPhase = PLAY_PHASE.RELEASE_RES;
			break;
		}
	}

	/// <summary>
	/// Stops sound effects and saves, or resets the save when finishing, before leaving. For the
	/// listed story types a finished story goes to the result scene without stacking; every other
	/// case goes home.
	/// </summary>
	public void OnMoveToHome(bool isFinish) {
		_bgmManager.stopSE ();
		saveData (isFinish);
		if (_storyType == StoryType.MAINSTORY || _storyType == StoryType.MAINSTORY_RETRY || _storyType == StoryType.MAINSTORY_SIORI || _storyType == StoryType.REMIND || _storyType == StoryType.SUBSTORY) {
			if (isFinish) {
				GM.MoveSceneNoStack (csGameManager.SceneState.STORY_RESULT, null);
				return;
			}
		}
		GM.MoveSceneHome ();
	}
	/// <summary>
	/// Saves first so the destination scene sees the current progress, then stops sound effects and
	/// switches without stacking.
	/// </summary>
	public void OnMoveToScene(csGameManager.SceneState scene, csSceneSwapData data, bool isFinish) {
		saveData (isFinish);
		_bgmManager.stopSE ();
		GM.MoveSceneNoStack (scene, data);
	}
	public void OnMoveToBack(bool isFinish) {
		saveData (isFinish);
		_bgmManager.stopSE ();
		GM.MovePrevScene ();
	}
	public void OnMoveMissionPage() {
		saveData (true);
		csMissionKaitouSwapData data = new csMissionKaitouSwapData (csGameManager.SceneState.TOPPAGE, 1, 0);
		GM.MoveScene (csGameManager.SceneState.MISSION, data);
	}
	public void OnMoveResultPage(csStoryResult.StoryResultType type) {
		saveData (true);
		csStoryResultSwapData data = new csStoryResultSwapData (csGameManager.SceneState.NONE, 0, 0, type);
		GM.MoveSceneNoStack (csGameManager.SceneState.STORY_RESULT, data);
	}
	public void OnMoveResultPage(csStoryResultSwapData data) {
		saveData (true);
		GM.MoveSceneNoStack (csGameManager.SceneState.STORY_RESULT, data);
	}
	public void OnUpdateToStory() {
		updateToStory ();
	}
	public void OnBackLog() {
		Debug.Log ("OnBackLog");
	}
	public void OnMemo() {
		if (!checkUpdateActionEnable ()) {
			return ;
		}
		Debug.Log ("MEMO!!");
	}
	public GameObject _debugMenu = null;
	public void OnShowDebugMenu() {
		if (_debugMenu == null) {
			return ;
		}
		_debugMenu.SetActive(!_debugMenu.activeSelf);
	}
	/// <summary>
	/// Row idx values visited, in order and without repeats, appended by UpdateToStoryCoroutine;
	/// OnRewindOneRow uses it as its history.
	/// </summary>
	private List<int> DEBUG_LOG_PRE_IDX = new List<int>();
	/// <summary>
	/// Goes back to the second-to-last visited idx. The last two entries are removed because
	/// replaying re-adds the target. Example: [0,1,2] rewinds to 1 and leaves [0]; playing row 1
	/// makes it [0,1].
	/// </summary>
	public void OnRewindOneRow() {
		if (DEBUG_LOG_PRE_IDX.Count > 1) {
			int last = DEBUG_LOG_PRE_IDX.Count - 2;
			Row.setPrevDataAtIdx(DEBUG_LOG_PRE_IDX[last]);
			DEBUG_LOG_PRE_IDX.RemoveRange(last, 2);
			if (_selectObj.IsWaitForSelect) {
				_selectObj.turnOff();
			}
			_playType = PlayType.PLAY;
			OnUpdateToStory();
		} else {
			csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty , "MO U MO DO RE MA SEN");
		}
	}
	/// <summary>
	/// Rewinds by idx value rather than by history, and clears the history. If no row has idx - 1,
	/// the cursor is not moved.
	/// </summary>
	public void OnRewindOnRowIgnoreSelect() {
		if (Row.Idx > 0) {
			DEBUG_LOG_PRE_IDX.Clear();
			Row.setPrevDataAtIdx(Row.Idx - 1);
			if (_selectObj.IsWaitForSelect) {
				_selectObj.turnOff();
			}
			_playType = PlayType.PLAY;
			OnUpdateToStory();
		} else {
			csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty , "MO U MO DO RE MA SEN");
		}
	}
	/// <summary>
	/// Adds the data updater only once; when it finishes, frame positions are recomputed from the
	/// story's position keys.
	/// </summary>
	public void OnRefreshMasterDatas() {
		if (gameObject.GetComponent<csTestDataUpdate>() == null) {
			csTestDataUpdate testDataUpdate = gameObject.AddComponent<csTestDataUpdate>();
			testDataUpdate.InitSetOtherScene();
			testDataUpdate.evFinishedUpdate = delegate() {
				_draw.updatePositions(_storyDatas.ListUsedPosKey);
			};
		}
	}
	public void OnRefreshStoryRowData() {
		loadStoryDebug();
	}
	public void OnShowLogNowRow() {
		string dispStr = string.Empty;
		dispStr += "sceneMasterId = " + _storyDatas.SceneMasterId;
		dispStr += "\n";
		dispStr += "idx = " + Row.Idx;
		dispStr += "\n";
		dispStr += "page = " + Row.Page;
		dispStr += "\n";
		dispStr += "actionId = " + Row.ActionId;
		dispStr += "\n";
		dispStr += "smallId = " + Row.SmallId;
		dispStr += "\n";
		dispStr += "link = " + Row.Link;
		dispStr += "\n";
		dispStr += "content = " + Row.Content;
		
		csPopup.showPopupL(ePOPUP_TYPE.OK, string.Empty , dispStr);
		
		if (_debugMenu.activeSelf) {
			_debugMenu.SetActive(false);
		}
	}
	/// <summary>
	/// Stops any super skip, then creates the resource list once and connects its jump event.
	/// </summary>
	public void OnShowLogDataList() {
		_isSuperSkip = false;
		_superSkipTargetIdx = -1;
		if (_storyResourceList == null) {
			_storyResourceList = csFullSCComponentBase.getComponentFromPrefab("Prefabs/Story/StoryResourceList", GameObject.FindGameObjectWithTag("MainRoot"), 550) as csStoryResourceList;
			_storyResourceList.CreateItems (_storyDataManager.dictAnimDatas, _storyDataManager.dictTexDatas, _rowData);
			_storyResourceList.evSuperJumpToIdx += evSuperJumpToIdx;
		}
		if (_debugMenu.activeSelf) {
			_debugMenu.SetActive(false);
		}
	}

	public UIInput _inputDebugJump = null;
	/// <summary>
	/// Restarts from the first row and super-skips to the typed idx when it lies ahead; the skip is
	/// switched back on after each update until that idx is reached.
	/// </summary>
	public void OnGoJump() {
		_isPlayText = false;
		_draw.resetDrawObjs();
		
		_rowData.setFirstRow(_listStoryData);
		DEBUG_LOG_PRE_IDX.Clear();
		setPage();

		_isStoryReloading = false;
		OnUpdateToStory ();
		_superSkipTargetIdx2 = csAssistFunc.ToInt (_inputDebugJump.label.text);
		if (_superSkipTargetIdx2 > Row.Idx) {
			_isSuperSkip = true;
		}
	}
	
	public void OnSwitchSkip() {
		_isSkipToSel = !_isSkipToSel;
		Debug.Log("Remove if release mode");
	}

	public void OnSiori() {
		if (!checkUpdateActionEnable()) {
			return ;
		}

		_userStatusView.SioriMenu.OpenMenu(true);
	}

	/// <summary>
	/// Needs a valid scene id and at least one item. It sends the save manager's position, choices
	/// and links together with the item id; with no items nothing happens.
	/// </summary>
	public void OnUseSiori(string itemKey) {
		if (!GM.GameInfo.CurrentStoryInfo.checkEnableSceneMasterId()) {
			csPopup.showPopup(ePOPUP_TYPE.OK, csGameManager.GetLocalString ("ER000008"), "Your master id is " + GM.GameInfo.CurrentStoryInfo.SceMasterId);
			return ;
		}
		string itemId = GM.StrMgr.KeyItems.getString(itemKey);
		csItemInfo itemInfo = GM.StrMgr.Items.getItemInfo(itemId);
		int itemCount = GM.GameInfo.getItemInfo<ItemInfoDetect>().Siori;

		if (itemCount > 0) {
			if (!string.IsNullOrEmpty(itemInfo.ItemId)) {
				csStorySaveManagerDetect saveMgrDetect = this.GetSaveManager<csStorySaveManagerDetect>();
				sendSetSiori(saveMgrDetect.Idx, string.Empty, saveMgrDetect.SelectInfo, string.Empty, string.Empty, saveMgrDetect.SelectLink, itemInfo.ItemId);
			} else {
				Debug.LogError("NOT FOUND ITEM");
			}
		} else {

		}
	}
	public void OnShop() {
		csSceneSwapData data = new csSceneSwapData ();
		OnMoveToScene (csGameManager.SceneState.SHOP, data, false);
	}
	public void OnHelp() {
		csSceneSwapData data = new csSceneSwapData ();
		OnMoveToScene (csGameManager.SceneState.HELP, data, false);
	}
	public void OnSioriList() {
		if (!checkUpdateActionEnable()) {
			return ;
		}
		if (_storySioriList == null) {
			_storySioriList = csFullSCComponentBase.getComponentFromPrefab("Prefabs/Story/StorySioriList", GameObject.FindGameObjectWithTag("MainRoot"), 550) as csStorySioriList;
		}
	}
	public void OnBreak() {
		OnMoveToHome(false);
	}

	public void OnDoubt() {
		if (checkUpdateEnable()) {
			// Starts the doubt effect for the speaking character, with the doubt master entry for
			// the row's action id and whether the page is a true, neutral or false doubt; the
			// returned flag blocks advancing until evReadyDoubtFailMessage.
			_isDoubtEffectNow = _doubtPhaseController.DoubtStart(_draw.GetCurrentTalkChar(), GM.StrMgr.DoubtMaster.GetDoubtInfo(Row.ActionId), Row.GetDrawDoubtType(), _userStatusView.DoubtOrbs.GetCurrentOrbCenter());
		}
	}

	/// <summary>
	/// Super skip loads rows without drawing them until a branching page or a target idx;
	/// _isSkipToSel is the local skip toggle.
	/// </summary>
	private bool _isSuperSkip = false;
	private bool _isSkipToSel = false;

	private void showBottomMessage(bool usedTicket) {
		if(_storyType == StoryType.MAINSTORY || _storyType == StoryType.MAINSTORY_RETRY || _storyType == StoryType.MAINSTORY_SIORI || _storyType == StoryType.REMIND || _storyType == StoryType.SUBSTORY) {
			csBottomMessagePop.IconType iconType = csBottomMessagePop.IconType.None;
			if (usedTicket) {
				csBottomMessagePop.showMessage (iconType, csGameManager.GetString("CM000059").Replace("@d", _usedHp.ToString ()));
			}
		}
	}
	
	/// <summary>
	/// Handles the end of a story animation. It clears the fade, applies name entry to every row,
	/// shows or hides the status view, and advances for auto-play, staff-roll and suspect-select
	/// results. A suspect choice is stored and the cursor jumps to its link before advancing.
	/// </summary>
	public void evFinishedAnimation(csStoryAnimation.csSTAniInfo info){
		_isFadeNow = false;
		if(info.fadeInfo != null && info.fadeInfo.FType == csStoryFadePhaseController.csFadeInfo.FadeType.fadeout){
			_draw.hideLabel();
		}
		if (info.registNameInfo != null) {
			_rowData.replaceUserNameScenario(info.registNameInfo.firstName,info.registNameInfo.lastName);
			OnUpdateToStory();
		}

		if (info.autoPlayInfo != null) {
			OnUpdateToStory();
		}

		if(info.showStatus){ // SC_HC011
			_userStatusView.ShowStatusView(true);
		} else {
			_userStatusView.HideStatusView(true);
		}


		if (info.finishStaffRoll) { // SC_DA073
			OnUpdateToStory();
		}

		if (info.suspectSelectInfo != null) {
			
			csStorySaveManagerDetect saveMgrDetect = this.GetSaveManager<csStorySaveManagerDetect>();
			saveMgrDetect.addSuspect(info.suspectSelectInfo.suspectId, info.suspectSelectInfo.charNo, info.suspectSelectInfo.link);
			setJumpPage(info.suspectSelectInfo.link);
			OnUpdateToStory();
		}
		
	}
	
	/// <summary>
	/// On a failed doubt, a random fail line for the speaking character is inserted as a new row,
	/// with the pose key built as 00_ followed by the pose id. With no line, or when the doubt did
	/// not fail, play continues at once.
	/// </summary>
	public void evDoubtEnd(csStoryDoubtPhaseController.DoubtType doubtType){
		if (doubtType == csStoryDoubtPhaseController.DoubtType.DoubtFalse) {
			csTalkChar break_talkChar = _draw.GetCurrentTalkChar();
			string str_u_char_no = Row.UCharNo.ToString();
			Dictionary<string, string> charDic = GM.StrMgr.DoubtFail.getRandomCharDic(str_u_char_no);
			string str_doubt_fail_pose_id = string.Empty;
			string str_fail_dialogue = string.Empty;

			if(charDic != null){
				// Both keys must be present in the dictionary; the indexer throws for a missing
				// key.
				str_doubt_fail_pose_id = charDic["doubt_fail_pose_id"];
				str_fail_dialogue = charDic["fail_dialogue"];
			}
			
			if(!string.IsNullOrEmpty(str_fail_dialogue)){
				string charImgKey = string.Empty;
				if(break_talkChar != null) {
					SceneData.ImgNameData imgData = break_talkChar.ImgNameData;
					if(imgData != null) {
						imgData.SetImgNameData("00"+'_'.ToString()+str_doubt_fail_pose_id);

						charImgKey = imgData.GetImgName();
					}
				}
				
				Row.setAddDataForDoubtFailData(charImgKey,str_fail_dialogue);
			} else {
				evReadyDoubtFailMessage();
			}
		} else {
			evReadyDoubtFailMessage();
		}
		// The orb count rises only for DoubtTrue.
		if (doubtType == csStoryDoubtPhaseController.DoubtType.DoubtTrue) _userStatusView.DoubtOrbs.DoubtOrbCnt++;
		_userStatusView.CommitView();
	}

	/// <summary>
	/// Common exit of every doubt: zoom out, reopen the gate, then advance. If a doubt tutorial
	/// starts for the row's action id, advancing waits for that tutorial's callback.
	/// </summary>
	public void evReadyDoubtFailMessage() {
		_doubtPhaseController.ZoomOut();
		_isDoubtEffectNow = false;
		//チュートリアルチェック
		string actionId = _rowData.isDoubt ? _rowData.ActionId.ToString() : string.Empty;
		if (csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Doubt, actionId, delegate (csTutorialMasterInfo info) {
			skipProc();
		})) {
			// チュートリアル
		} else {
			skipProc();
		}

	}

	/// <summary>
	/// Targets behind the current row are refused with a popup.
	/// </summary>
	public void evSuperJumpToIdx(int idx) {
		if (idx < Row.Idx) {
			csPopup.showPopupOK(string.Empty, "DEBUG", "選択したIdxを既に通り過ぎています ...", null);
		} else {
			_isSuperSkip = true;
			_superSkipTargetIdx = idx;
		}
	}
	
	public void evOptionHistory() {
	}
	public void evOptionAbort() {
		OnBreak();
	}

	public void evOptionSliderValueChanged() {
	}

	public void evOptionToggleValueChanged() {
	}

	public void evChangedOption(csStoryMenuBase.ToggleOption option) {
		switch (option) {
		case csStoryMenuBase.ToggleOption.IsPlay:
			setSettingAutoPlay(GM.GameInfo.AutoPlay);
			break;
		default:
			break;
		}
	}

	public void finishTypeEffect() {
	}

	public void evCameraWorkEnd(csStoryCameraWork.CameraWorkInfo info){
		if (_isDoubtEffectNow) {
			_doubtPhaseController.evCameraWorkEnd();
		}
	}

	/// <summary>
	/// Advances exactly as a tap would.
	/// </summary>
	private void skipProc() {
		OnUpdateToStory();
	}

	/// <summary>
	/// Set by the delay coroutine and consumed by updateToStoryForWait.
	/// </summary>
	private bool _isAutoDelayUpdateReady = false;
	
	private IEnumerator updateAutoToStoryDelay(float sec) {
		yield return new WaitForSeconds(sec);
		_isAutoDelayUpdateReady = true;
	}

	/// <summary>
	/// Starts the delay only once; calls during the wait are ignored. It is started by name so that
	/// updateToStory can stop it by name.
	/// </summary>
	private void updateAutoSkip(float delay) {
		if (_waitAutoDelay) {
			return ;
		}
		_waitAutoDelay = true;

		StartCoroutine("updateAutoToStoryDelay", delay);
	}

	/// <summary>
	/// Same as updateAutoSkip, with the user's auto-play speed as the delay.
	/// </summary>
	private void upateAutoToStory() {
		if (_waitAutoDelay) {
			return ;
		}
		_waitAutoDelay = true;
		StartCoroutine("updateAutoToStoryDelay", GM.GameInfo.CurrentAutoPlaySpeed);

	}

	private void updateToStoryForWait() {
		if (_isAutoDelayUpdateReady) {
			_isAutoDelayUpdateReady = false;
			_waitAutoDelay = false;

			OnUpdateToStory();
		}
	}

	/// <summary>
	/// Entry point for every advance. A pending auto delay is cancelled first, so a manual advance
	/// is not followed by a second one when the timer fires. It then refuses while input is gated,
	/// while checkTypeEffect returns false, while a row plays, or while the next row is still
	/// preloading.
	/// </summary>
	public void updateToStory() {
		if (C.IsShowStoryDebugLog) {
			MyDebug.Log("update To Story");
		}
		StopCoroutine("updateAutoToStoryDelay");
		_waitAutoDelay = _isAutoDelayUpdateReady = false;
		if (!checkUpdateEnable()) {
			return ;
		}

		if (!_draw.checkTypeEffect() || _isPlayText) {
			if (C.IsShowStoryDebugLog) {
				MyDebug.Log("void playText return ....");
			}
			return ;
		}

		if (_isDrawing) {
			if(C.IsShowStoryDebugLog) {
				MyDebug.Log("void playText : loading ....");
			}
			return ;
		}

		StartCoroutine(UpdateToStoryCoroutine());
		
	}

	/// <summary>
	/// Plays the end animation of the row on screen and waits for its fade, then loads the row
	/// under the cursor and records it in the history. SET_DATA rows are applied and passed without
	/// a tap, and ADD_SKIP_MESSAGE_START rows also draw their label. Super skip then walks forward,
	/// and finally _playType decides whether to play the row or end the story.
	/// </summary>
	private IEnumerator UpdateToStoryCoroutine() {
		if(_storyAni.startAnimationEnd(Row.AnimationStr, Row, _storyDatas, _saveManager))
			_isFadeNow = true;
		while (_isFadeNow) {
			yield return null;
		}

		_rowData.setCurrentDataFromSceneData();

		if (DEBUG_LOG_PRE_IDX.Count > 0) {
			if (!DEBUG_LOG_PRE_IDX.Contains(_rowData.Idx)) {
				DEBUG_LOG_PRE_IDX.Add(_rowData.Idx);
			}
		} else {
			DEBUG_LOG_PRE_IDX.Add(_rowData.Idx);
		}

		// SetOnlyData ends with setPage, which advances the cursor before the next row is loaded.
		while (_rowData.ControllType == ControllType.SET_DATA) {
			SetOnlyData ();
			_rowData.setCurrentDataFromSceneData ();
		}
		while (_rowData.ControllType == ControllType.ADD_SKIP_MESSAGE_START) {
			SetOnlyData ();
			_draw.drawLabel ();
			_rowData.setCurrentDataFromSceneData ();
		}
		// Caps the walk at 500 rows per call. If the cap is hit, _isSuperSkip stays on and the
		// walk resumes on the next update.
		int skipCount = 0;
		while (_isSuperSkip) {
			// Stops on any page that needs the player or changes the flow, or at the resource-list
			// target.
			if (_rowData.Page == PageType.SELECT ||
			    _rowData.Page == PageType.SELECT_DOUBT ||
			    _rowData.Page == PageType.SELECT_ROUTE ||
			    _rowData.Page == PageType.SPECIAL_SELECT ||
			    _rowData.Page == PageType.OLD_SELECT ||
			    _rowData.Page == PageType.LINK_JUMP ||
			    _rowData.Page == PageType.NEUTRAL_DOUBT ||
			    _rowData.Page == PageType.DOUBT ||
			    _rowData.Page == PageType.QUIT ||
			    (_superSkipTargetIdx != -1 && _superSkipTargetIdx <= _rowData.Idx)
			    ) {
				_isSuperSkip = false;
				//復帰がらそのままだとスーパースキップが発生しない
				if (_superSkipTargetIdx <= _rowData.Idx) {
					_superSkipTargetIdx = -1;
				}
				break;
			} else if (_superSkipTargetIdx2 >= 0 && _superSkipTargetIdx2 <= _rowData.Idx) {
				_isSuperSkip = false;
				_superSkipTargetIdx2 = -1;
				break;
			}
			// Super skip loads rows directly without setPage, so branch pages are never followed
			// here; reaching one ends the skip instead.
			_rowData.setNextDataFromSceneData();
			_rowData.setCurrentDataFromSceneData();
			skipCount++;
			if (skipCount > 500) {
				break;
			}
		}
		if (0 <= _superSkipTargetIdx || 0 <= _superSkipTargetIdx2) {
			_isSuperSkip = true;
		}
		
		switch (_playType) {
		case PlayType.PLAY:
			playText ();
			break;
		case PlayType.DOUBT:
		case PlayType.NEUTRAL_DOUBT:
		case PlayType.TEMPDOUBT:
		case PlayType.TEMPNEUTRAL:
		case PlayType.SELECT:
		case PlayType.SELECT_DOUBT:
		case PlayType.SELECT_ROUTE:
		case PlayType.SPECIAL_SELECT:
		case PlayType.PART_SELECT:
			_playType = PlayType.PLAY;
			playText();
			break;
		// Runs once: stops downloads, reports test play time, and sends the end call for this
		// story type. _playType then becomes NONE, so repeated updates do nothing.
		case PlayType.FINISH:
			
			if (_downloadManager != null) {
				_downloadManager.stopAllDownload();
				_downloadManager = null;
			}
			
			if (C.IsTestPlayTimeTracking) {
				float playtime = Time.time - _testPlayTime;
				// Test indexes 1 to 15 are reported under a label padded to three digits, so 7
				// becomes 007; any other index is reported under the scene id.
				if (GM.GameInfo.TestIdx > 0 && GM.GameInfo.TestIdx < 16) {
					GM.sendTestRecordPlayTime("test Scene " + GM.GameInfo.TestIdx.ToString("D3"), playtime);
				}else {
					GM.sendTestRecordPlayTime(_storyDatas.SceneMasterId, playtime);
				}
			}

			if((_storyType == StoryType.MAINSTORY || _storyType == StoryType.REMIND || _storyType == StoryType.MAINSTORY_RETRY || _storyType == StoryType.MAINSTORY_SIORI)) {
				if (_storyDatas.SceneEndFlag) {
					checkEndScene();
				} else if(_storyDatas.StageEndFlag) {
					sendEndStage(Row.Idx.ToString());
				} else if (_storyDatas.RouteEndFlag) {
					sendEndRoute();
				} else {
					Debug.LogError("NOT FOUND END FLAG");
				}

			} else if (_storyType == StoryType.SUBSTORY) {
				sendEndSideScene(_storyDatas.SceneMasterId);
			} else {
				OnMoveToHome(true);
			}
			
			_playType = PlayType.NONE;
			break;
		case PlayType.NONE:
		default :
			break;
		}
	}

	/// <summary>
	/// False while the row's controller says to wait for something still running. That is typing
	/// for AUTOPLAY_DISABLE_TOUCH, a shake or non-looping camera for the WAIT_CAM modes, and the
	/// named sprite animation for the sprite WAIT_* modes.
	/// </summary>
	private bool checkControllTouchEnable() {
		switch (Row.ControllType) {
		case ControllType.AUTOPLAY_DISABLE_TOUCH:
			if (!_draw.isTypeEffectDone()) {
				return false;
			}
			break;
		case ControllType.WAIT_CAM:
		case ControllType.WAIT_CAM_AUTOPLAY:
		case ControllType.WAIT_CAM_AUTOPLAY_NODELAY:
			if (_cameraWork.CamInfo.CamType==csStoryCameraWork.CameraWorkType.shake && _cameraWork.IsAnimating) {
				return false;
			}
			// A looping camera never ends, so it does not block taps.
			if (_cameraWork.IsAnimating && _cameraWork.CamInfo.LoopType == iTween.LoopType.none) {
				return false;
			}
			break;
		case ControllType.WAIT_EF_F1:
		case ControllType.WAIT_EF_F2:
		case ControllType.WAIT_EF_F3:
		case ControllType.WAIT_EF_CG1:
		case ControllType.WAIT_EF_CG2:
		case ControllType.WAIT_EF_CG3:
		case ControllType.WAIT_EF_CG4:
		case ControllType.WAIT_IMG1:
		case ControllType.WAIT_IMG2:
		case ControllType.WAIT_IMG3:
		case ControllType.WAIT_IMG4:
		case ControllType.WAIT_IMG5:
		case ControllType.WAIT_IMG6:
		case ControllType.WAIT_IMG7:
		case ControllType.WAIT_EF_BG1:
		case ControllType.WAIT_EF_BG2:
		case ControllType.WAIT_IMG1_AUTOPLAY:
		case ControllType.WAIT_IMG2_AUTOPLAY:
		case ControllType.WAIT_IMG3_AUTOPLAY:
		case ControllType.WAIT_IMG4_AUTOPLAY:
		case ControllType.WAIT_IMG5_AUTOPLAY:
		case ControllType.WAIT_IMG6_AUTOPLAY:
		case ControllType.WAIT_IMG7_AUTOPLAY:
		case ControllType.WAIT_EF_BG1_AUTOPLAY:
		case ControllType.WAIT_EF_BG2_AUTOPLAY:
		case ControllType.WAIT_EF_CG1_AUTOPLAY:
		case ControllType.WAIT_EF_CG2_AUTOPLAY:
		case ControllType.WAIT_EF_CG3_AUTOPLAY:
		case ControllType.WAIT_EF_CG4_AUTOPLAY:
		case ControllType.WAIT_EF_F1_AUTOPLAY:
		case ControllType.WAIT_EF_F2_AUTOPLAY:
		case ControllType.WAIT_EF_F3_AUTOPLAY:
		case ControllType.WAIT_BG1_AUTOPLAY:
		case ControllType.WAIT_BG2_AUTOPLAY:
		case ControllType.WAIT_BG1:
		case ControllType.WAIT_BG2:
			if (_draw.isAnimaationingSsSprite(Row.ControllType)) {
				return false;
			}
			break;
		}
		return true;
	}

	/// <summary>
	/// Any popup or full-screen component under MainRoot, or either list popup, counts as showing.
	/// The search of MainRoot's children runs on every call, and Update calls this every frame.
	/// </summary>
	public bool checkPopupShowing() {
		GameObject rootObject = GameObject.FindGameObjectWithTag("MainRoot");
		csPopup popup = rootObject.GetComponentInChildren<csPopup>();
		csPopupComponentBase popupComponent = rootObject.GetComponentInChildren<csPopupComponentBase>();
		csFullSCComponentBase fullComponent = rootObject.GetComponentInChildren<csFullSCComponentBase>();

		if (popup != null || popupComponent != null || fullComponent != null) {
			return true;
		}
		if (_storyResourceList != null) {
			return true;
		}
		if (_storySioriList != null) {
			return true;
		}
		return false;
	}
	
	public bool checkMessageEnable() {
		if (!checkUpdateActionEnable()) {
			return false;
		}
		if (_isFadeNow) return false;
		if (_isDoubtEffectNow) return false;

		return true;
	}

	/// <summary>
	/// Loosest gate, used for menu actions: no popup, no open options menu or SioriMenu, and no
	/// loading in progress.
	/// </summary>
	public bool checkUpdateActionEnable() {
		if (checkPopupShowing()) {
			return false;
		}
		if (_userStatusView != null && _userStatusView.IsOptionOpened) {
			return false;
		}
		if (_userStatusView != null && _userStatusView.SioriMenu != null && _userStatusView.SioriMenu.IsOpen) {
			return false;
		}
		if (GM.IsLoading) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Gate for advancing rows. On top of checkUpdateActionEnable it requires no reload, no playing
	/// row, no fade, no doubt effect, no pending selection, no tutorial and no controller wait.
	/// </summary>
	public bool checkUpdateEnable() {
		if (!checkUpdateActionEnable()) {
			return false;
		}
		if (_isStoryReloading) return false;
		if (_isPlayText) return false;
		if (_isFadeNow) return false;
		if (_isDoubtEffectNow) return false;
		if (_selectObj.IsWaitForSelect) return false;
		if (csTutorialManager.IsTutorial()) return false;
		if (!checkControllTouchEnable()) return false;
		return true;
	}

	/// <summary>
	/// Tries a tutorial for the action id first, then one for the page code on non-PLAY pages;
	/// setJumpPage ignores the result.
	/// </summary>
	private bool checkTutorial(RowData row) {
		//アクションIdでチュートリアルスタート
		if (!string.IsNullOrEmpty(row.ActionId) && csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.ScenarioActionId, row.ActionId)) {
			return true;
		}
		//ページでチュートリアルスタート
		if (row.Page != PageType.PLAY && csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.ScenarioPage, row.PageString)) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Hands the loaded row to drawSetting via _isPlayText. It starts at STEP_01 when the preload
	/// already finished, otherwise at LOAD_RES.
	/// </summary>
	private void playText() {
		if (C.IsShowStoryDebugLog) {
			MyDebug.Log("void playText - start");
		}

		if (!_rowData.IsHaveData) {
			if (C.IsShowStoryDebugLog) {
				MyDebug.Log("void playText - RowData isHaveData is false");
			}
			return ;
		}

		if (_isPlayText) {
			if (_playPhase == PLAY_PHASE.NONE) {
				return ;
			}
		}

		_isPlayText = true;

		if (_isFinishedNextResLoad) {
			_playPhase = PLAY_PHASE.STEP_01_PLAY_01;
		} else {
			_playPhase = PLAY_PHASE.LOAD_RES;
		}

		// Progress is saved as the row's idx each time a row starts; setContinueSceneData resumes
		// from that idx.
		_saveManager.setCurrentIdx(_rowData.Idx.ToString());
	}

	/// <summary>
	/// Applies a row's visuals without text, sound or camera, then advances the cursor through
	/// setPage.
	/// </summary>
	private void SetOnlyData() {
		_draw.setViews ();
		_draw.drawBG ();
		_draw.drawEfBg ();
		_draw.drawCh ();
		_draw.drawEfCg ();
		_draw.drawHeroine ();
		_draw.drawEffectFront ();
		setPage();
	}

	/// <summary>
	/// Asks GameHandlerTheif to spend the ticket for the next scene. Its callbacks load the next
	/// scene (recording whether a ticket was used), open the shop, or save and go home.
	/// </summary>
	private void useTicketThief() {
		csGameInfo gameInfo = C.GM().GameInfo;
		StoryInfoKaitou stInfo = gameInfo.getCurrentStoryInfo<StoryInfoKaitou>();
		_usedHp = stInfo.NeedHPTicket;
		GameHandlerTheif.useTicket(stInfo.NeedHPTicket, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, delegate () {
			loadStoryNextScene();
			_isUsedTicket = false;
		}, delegate () { // No_PopUP
			loadStoryNextScene();
			_isUsedTicket = true;
		}, delegate () { //can Shop
			OnMoveToScene(csGameManager.SceneState.SHOP, new csSceneSwapData(), true);
		}, delegate () { // can't back
			saveData(true);
			OnMoveToHome(false);
		});
	}

	/// <summary>
	/// If the ticket cannot be used, an HP-zero tutorial may run first and retry afterwards.
	/// Otherwise the charge popup offers going home, retrying, a free charge that retries whether
	/// it succeeds or fails, or the shop.
	/// </summary>
	private void useTicketMoney() {
		csGameInfo gameInfo = C.GM().GameInfo;
		StoryInfo stInfo = gameInfo.getCurrentStoryInfo<StoryInfo>();
		_userStatusView.CommitView();
		_usedHp = stInfo.NeedHPTicket;
		bool result = GameHandlerMoney.useTicket(stInfo.NeedHPTicket, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, delegate () {
			loadStoryNextScene();
			_isUsedTicket = false;
		}, delegate () { // No_PopUP
			loadStoryNextScene();
			_isUsedTicket = true;
		}, delegate () { // can't back
			saveData(true);
			OnMoveToHome(false);
		});

		if (!result && csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.HPZero, Application.loadedLevelName, delegate (csTutorialMasterInfo tutorialMasterInfo) {
			useTicketMoney();
		})) {
			return ;
		}

		if (!result) {
			_chargePopup = csHpChargePopupBase.showHpChargePopup (csHpChargePopupBase.Scene.Story, GM.GameInfo.StatusInfo.Coin, stInfo.NeedHPTicket, GM.GameInfo.AutoUseTicket, this._oldSceneNum, delegate () {
				saveData (true);
				OnMoveToHome (false);
			}, delegate () {
				//続けて挑戦する場合
				useTicketMoney ();
			}, delegate() {
				//シートを使用する場合
				saveData(true);
				if(_chargePopup != null){
					_chargePopup.OnCloseOnly();
				}

				GameHandlerMoney.chargeFree(delegate(SocialTypes socialType) { // success
					useTicketMoney();
				}, delegate() { // failed
					useTicketMoney();
				});

				return ;
			}, delegate () {
				OnMoveToScene (csGameManager.SceneState.SHOP, new csSceneSwapData (), true);
			});
		}
	}

	/// <summary>
	/// A cost of zero or less goes straight to the result scene. Otherwise the player confirms: HP
	/// at or above the cost proceeds, and lower HP opens the charge popup, whose retry paths call
	/// this method again with the same arguments.
	/// </summary>
	private void useTicketForReinvetigationDetect(string stageId, int needReinvestigationHp) {
		if (needReinvestigationHp <= 0) {
			csStoryResultSwapData data = new csStoryResultSwapData (csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
			data.DetectData.setReinvestigationStageId(stageId);
			OnMoveToScene (csGameManager.SceneState.STORY_RESULT, data, true);
		} else {
			csPopup.showFitPopupYESNO(string.Empty, csGameManager.GetString ("RT000014"), csGameManager.GetString ("RT000011").Replace ("@d", needReinvestigationHp.ToString()), delegate(string key) {
				if (GM.GameInfo.StatusInfo.HP >= needReinvestigationHp) {
					csStoryResultSwapData data = new csStoryResultSwapData (csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
					data.DetectData.setReinvestigationStageId (stageId);
					OnMoveToScene (csGameManager.SceneState.STORY_RESULT, data, true);
				} else {
					csHpChargePopupBase.showHpChargePopup (csHpChargePopupBase.Scene.Story, GM.GameInfo.StatusInfo.Coin, needReinvestigationHp, false, this._storyDatas.SceneMasterId, delegate () {
						saveData (true);
						OnMoveToHome (false);
					}, delegate () {
						//続けて挑戦する場合
						useTicketForReinvetigationDetect (stageId, needReinvestigationHp);
					}, delegate() {
						//シートを使用する場合
						saveData(true);
						if(_chargePopup != null){
							_chargePopup.OnCloseOnly();
						}
						
						GameHandlerMoney.chargeFree(delegate(SocialTypes socialType) { // success
							useTicketForReinvetigationDetect(stageId, needReinvestigationHp);
						}, delegate() { // failed
							useTicketForReinvetigationDetect(stageId, needReinvestigationHp);
						});
						
						return ;
					}, delegate () {
						OnMoveToScene (csGameManager.SceneState.SHOP, new csSceneSwapData (), true);
					});
				}
			}, delegate(string key) {
				saveData(true);
				OnMoveToHome(false);
			}, csGameManager.GetString ("RT000012"), csGameManager.GetString ("RT000013"));
		}
	}

	/// <summary>
	/// Spends HP or a ticket for the next scene through GameHandlerDetect. Failure leads to a coin
	/// recommendation when the player has no coins, and to the charge popup otherwise.
	/// </summary>
	private void useTicketDetect() {
		csGameInfo gameInfo = C.GM().GameInfo;
		int needHp = gameInfo.CurrentStoryInfo.NeedHPTicket;
		bool disableTicket = false;
		_usedHp = needHp;
		bool result = GameHandlerDetect.useTicket(needHp, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, disableTicket, delegate () {
			loadStoryNextScene();
			_isUsedTicket = false;
		}, delegate () { // No PopUp
			loadStoryNextScene();
			_isUsedTicket = true;
		}, delegate () {
			saveData(true);
			OnMoveToHome(false);
		});

		if (!result && gameInfo.StatusInfo.Coin <= 0) {
			// stageId is the first 8 characters of the scene id, and the book number is read from
			// its first 2.
			string stageId = _storyDatas.SceneMasterId.Substring(0, "00_00_00".Length);
			int targetBookNumber = csAssistFunc.ToInt(stageId.Substring(0, "00".Length));
			bool isDetect2Popup = false;
			// From book 2 on, a roll from 0 to 99 below getJumpDetect2Percent picks the DETECT2
			// popup; a value of 25 gives a 25 in 100 chance. The popup is dropped when
			// C.PROJECT.DETECT2 is installed.
			if (targetBookNumber > 1) {
				int hit = UnityEngine.Random.Range(0, 100);
				if (hit < GM.StrMgr.SceSubAttribute.getJumpDetect2Percent()) {
					isDetect2Popup = true;
				}
			}
			bool isAlmostDetect2 = ApplicationChecker.IsItInstalled(C.PROJECT.DETECT2);
			isDetect2Popup = isDetect2Popup && !isAlmostDetect2;
			csRecommandCoinDetectInfo detectInfo = null;
			if (isDetect2Popup) {
				csRecommandCoinDetectInfo[] detect2InfoArray = GM.StrMgr.SceSubAttribute.getJumpDetect2InfoArray();
				// Picks at random when there is more than one entry; Range excludes its upper
				// bound, so every index can be drawn.
				if (detect2InfoArray.Length > 1) {
					detectInfo = detect2InfoArray[UnityEngine.Random.Range(0, detect2InfoArray.Length)];
				} else {
					detectInfo = GM.StrMgr.SceSubAttribute.getJumpDetect2Info();
				}
			} else {
				detectInfo = GM.StrMgr.SceSubAttribute.getRecomandCoinNoTicket(stageId, _storyDatas.SceneMasterId,gameInfo.StatusInfo.isHavepurchaseHistory,gameInfo.StatusInfo.isHavePurchaseHistoryToday);
			}
			
			csRecommandCoinDetectPopup detectRecommandCoinPopup = csRecommandCoinDetectPopup.createInstanceFromPrefab();
			detectRecommandCoinPopup.setData(detectInfo, _storyDatas.SceneMasterId, string.Empty);
			detectRecommandCoinPopup.evCancel += delegate () {
				OnMoveToHome(false);
			};
			// Buying coins runs the whole ticket check again.
			detectRecommandCoinPopup.evFinishedBuyCoin += delegate () {
				useTicketDetect();
			};
		} else if (!result) {
			csHpChargePopupBase.showHpChargePopup (csHpChargePopupBase.Scene.Story, gameInfo.StatusInfo.Coin, needHp, gameInfo.AutoUseTicket, this._storyDatas.SceneMasterId, delegate () {
				saveData (true);
				OnMoveToHome (false);
			}, delegate () {
				//続けて挑戦する場合
				useTicketDetect ();
			}, delegate() {
				//シートを使用する場合
				saveData(true);
				if(_chargePopup != null){
					_chargePopup.OnCloseOnly();
				}
				
				GameHandlerMoney.chargeFree(delegate(SocialTypes socialType) { // success
					useTicketDetect();
				}, delegate() { // failed
					useTicketDetect();
				});

				return ;
			}, delegate () {
				OnMoveToScene (csGameManager.SceneState.SHOP, new csSceneSwapData (), true);
			});
		}
	}

	/// <summary>
	/// Finishing resets the save so the next play starts from the beginning; any other exit writes
	/// the current progress.
	/// </summary>
	public void saveData(bool isFinish) {
		if (isFinish) {
			_saveManager.reset();
		} else {
			_saveManager.save();
		}
	}

	public void setSelectData(string selectLocalId, string selectMasterId, string link) {
		_saveManager.addSelectInfo(selectLocalId, selectMasterId, link);
	}
	
	public void setPage() {
		setJumpPage(null);
	}

	public void setText(string text,int size,int uImgNo,bool isChanged,int showImgCnt,ControllType controllType,PageType pageType,bool isEffectWriter,int uCharNo,FrameType frameType) {
		_draw.setText(text,size,uImgNo,isChanged,showImgCnt,controllType,pageType,isEffectWriter,uCharNo,frameType);
	}

	/// <summary>
	/// Decides what follows the current row. Without smallId it acts on the row's page: QUIT
	/// finishes, selection pages open the choices and wait, jump and return pages move the cursor
	/// to their link, doubt pages set the doubt play type, and every other page advances one row.
	/// With smallId it jumps forward to that row.
	/// </summary>
	public void setJumpPage(string smallId) {
		// チュートリアルチェック
		checkTutorial(_rowData);
		if (string.IsNullOrEmpty(smallId)) {
			if (C.IsShowStoryDebugLog) {
				MyDebug.Log("csStory - SetPage - page = " + _rowData.Page + ", idx = " + _rowData.Idx);
			}
			switch(_rowData.Page){
			case PageType.QUIT:
				_isSkipToSel = false;
				_playType = PlayType.FINISH;
				break;
			case PageType.SELECT:
				_playType = PlayType.SELECT;
				_selectObj.showSelectObjs(_selectData,_rowData.ActionId);
				break;
			case PageType.SELECT_DOUBT:
				_playType = PlayType.SELECT_DOUBT;
				_selectObj.showSelectDoubtsObjs(_selectData,_rowData.Content,_rowData.ActionId);
				break;
			case PageType.SELECT_ROUTE:
				_playType = PlayType.SELECT_ROUTE;
				_selectObj.showSelectRouteObjs(_selectData,_rowData.Content,_rowData.ActionId);
				break;
			case PageType.SPECIAL_SELECT:
				_playType = PlayType.SPECIAL_SELECT;
				_selectObj.showSpecialSelectObjs(_selectData,_rowData.ActionId);
				break;
			// An earlier choice is looked up in the story data first, then in the save; with
			// neither, the row behaves as a plain row.
			case PageType.OLD_SELECT:
				string selected = null;

				selected = _storyDatas.getSelectedDataAtLocalId(_rowData.ActionId);

				if (string.IsNullOrEmpty(selected)) {
					selected = _saveManager.getOldSelectedLink(_rowData.ActionId);
				}

				if(!string.IsNullOrEmpty(selected)){
					_rowData.setJumpNextSmallId(selected);
				} else {
					_playType = PlayType.PLAY;
					_rowData.setNextDataFromSceneData();
				}
				break;
			case PageType.LINK_JUMP:
				_rowData.setJumpNextSmallId(_rowData.Link);
				break;
			case PageType.RETURN_TEXT:
				_rowData.setJumpPrevSmallId(_rowData.Link);
				break;
			case PageType.DOUBT:
				// An ADD_SKIP_MESSAGE_START doubt row plays as a plain row, and an END row uses
				// the TEMP type; both advance one row.
				if ((_rowData.ControllType == ControllType.ADD_SKIP_MESSAGE_START)) {
					_playType = PlayType.PLAY;
				} else if (_rowData.ControllType == ControllType.ADD_SKIP_MESSAGE_END) {
					_playType = PlayType.TEMPDOUBT;
				} else {
					_playType = PlayType.DOUBT;
				}
				_rowData.setNextDataFromSceneData();
				break;
			case PageType.NEUTRAL_DOUBT:
				if ((_rowData.ControllType == ControllType.ADD_SKIP_MESSAGE_START)) {
					_playType = PlayType.PLAY;
				} else if (_rowData.ControllType == ControllType.ADD_SKIP_MESSAGE_END) {
					_playType = PlayType.TEMPNEUTRAL;
				} else {
					_playType = PlayType.NEUTRAL_DOUBT;
				}
				_rowData.setNextDataFromSceneData();
				break;
			default:
				_playType = PlayType.PLAY;
				_rowData.setNextDataFromSceneData();
				break;
			}
		} else {
			switch(_rowData.Page){
			case PageType.PART_SELECT:
				_playType = PlayType.PART_SELECT;
				_rowData.setJumpNextSmallId(smallId);
				break;
			// LAST_SELECT leaves the cursor where it is.
			case PageType.LAST_SELECT:
				break;
			default:
				_rowData.setJumpNextSmallId(smallId);
				break;
			}
		}
	}
	
	public void setLabelFrame(bool flag){
	}

	/// <summary>
	/// Stops sound effects not marked as no-cut, then plays the row's sound effect and BGM.
	/// </summary>
	private void playSound(){
		if (_bgmManager != null) {
			_bgmManager.stopSEWithoutNocut();
			_bgmManager.playSE(_rowData.Sound);
			_bgmManager.playBGM(_rowData.Bgm);
		}
	}

	private void playVibe(){
		if (_rowData.IsVibe && GM.GameInfo.Vibe){
			gameObject.GetComponent<csStoryBgmManager>().playVib();
		}
	}

	/// <summary>
	/// Reloads story data through csReloadStoryManager. Reentry is ignored while a reload runs.
	/// finishFunc names the handler that completes the reload, evCompleteLoad or
	/// evCompleteLoadDebug, and isReleaseResourceData is passed on to the manager.
	/// </summary>
	private void loadStory(string finishFunc, bool isReleaseResourceData, string nextSceId) {
		if(_isStoryReloading){
			return ;
		}
		_isStoryReloading = true;
		if (_reloadStory == null) {
			var reloadobj = csAssistFunc.LoadResObj ("Prefabs/Story/LoadStory");
			if (reloadobj != null) {
				_reloadStory = reloadobj.GetComponent <csReloadStoryManager>();
				_reloadStory.Init(_storyType, _storyDatas, _storyDataManager, this, nextSceId, finishFunc);
			} else {
				_reloadStory.ResetNextSceId(nextSceId);
			}
		} else {
			_reloadStory.ResetNextSceId(nextSceId);
		}
		GM.DrawLoading();
		_reloadStory.loadStory(isReleaseResourceData, true);
	}

	private void loadStory() {  
		loadStory("evCompleteLoad", true, GM.GameInfo.CurrentStoryInfo.SceMasterId);
	}

	/// <summary>
	/// The next scene id comes from SeasonRouteStageNo, and resource data is not released.
	/// </summary>
	private void loadStoryNextScene() {
		string nextSceId = GM.GameInfo.CurrentStoryInfo.SeasonRouteStageNo;
		loadStory("evCompleteLoad", false, nextSceId);
	}

	private void loadStoryDebug() { 
		loadStory("evCompleteLoadDebug", false,GM.GameInfo.CurrentStoryInfo.SceMasterId);
	}

	/// <summary>
	/// Restarts play on freshly loaded data; empty data shows a popup and goes home. Otherwise the
	/// cursor, history, save, drawn objects and positions are reset, row 0 is reached through
	/// setPage, animations are preloaded and play starts.
	/// </summary>
	private void evCompleteLoad() {
		_userStatusView.CommitView();
		
		if(_listStoryData.Count == 0){
			csPopup.showPopupOK(string.Empty,"NODATA",_storyDatas.SceneMasterId, delegate(string key) {
				OnMoveToHome(false);
			});
			GM.StopLoading();
			return ;
		}

		showBottomMessage(_isUsedTicket);

		_isPlayText = false;
		_rowData.setFirstRow(_listStoryData);
		DEBUG_LOG_PRE_IDX.Clear();
		_saveManager.reset();
		_saveManager.SceneMasterId = _storyDatas.SceneMasterId;
		_draw.resetDrawObjs();
		_draw.updatePositions(_storyDatas.ListUsedPosKey);
		setPage();
		_userStatusView.resetTitles();

		_storyAni.loadAnimations(Row.GetAnimations());

		_isStoryReloading = false;
		
		GM.StopLoading();

		OnUpdateToStory();
		
		if (_moneyReload != null) {
			Destroy (_moneyReload.gameObject);
			_moneyReload = null;
			StartCoroutine (removePrefabDelayUpdate ());
		}

		StartCoroutine(resourceDownloadDelay());
	}

	private IEnumerator resourceDownloadDelay() {
		yield return new WaitForSeconds(3);
		
		startResourcesDownloadStart();
	}

	/// <summary>
	/// Waits one frame after the prefab is destroyed before advancing.
	/// </summary>
	private IEnumerator removePrefabDelayUpdate() {
		yield return null;
		OnUpdateToStory ();
	}

	/// <summary>
	/// Swaps only the row list and keeps the cursor, so the same list position continues with the
	/// refreshed data.
	/// </summary>
	private void evCompleteLoadDebug() {
		_isPlayText = false;
		_rowData.setChangeRowList(_listStoryData);
		DEBUG_LOG_PRE_IDX.Clear();
		_isStoryReloading = false;
		GM.StopLoading();

		startResourcesDownloadStart();
	}

	/// <summary>
	/// When a scenario-end tutorial starts, the end call is sent from its callback; otherwise it is
	/// sent at once.
	/// </summary>
	private void checkEndScene() {
		if (!csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.ScenarioEnd, GM.GameInfo.CurrentStoryInfo.SceMasterId, delegate (csTutorialMasterInfo info) {
			sendEndScene();
		})) {
			sendEndScene();
		}
	}

	private void sendGetUserStates() {
		string[] paramInfo = new string[] {};
		GM.NetMgr.SendPacket(paramInfo, csNetManager.Url_Type.MyGetUserState, this.gameObject, receiveData);
	}

	private void sendEndScene() {
		csStorySaveManagerDetect detectManager = this.GetSaveManager<csStorySaveManagerDetect>();
		string[] paramInfo = new string[] { "sce_master_id", _storyDatas.SceneMasterId};
		GM.NetMgr.SendPacket(paramInfo, csNetManager.Url_Type.STEndScene, this.gameObject, receiveData);
	}

	private void sendEndStage(string idx) {
		string[] paramInfo = new string[] {"sce_master_id", _storyDatas.SceneMasterId};
		GM.NetMgr.SendPacket(paramInfo, csNetManager.Url_Type.STEndStage, this.gameObject, receiveData);
	}

	private void sendEndRoute() {
		string[] paramInfo = new string[] { };
		GM.NetMgr.SendPacket(paramInfo, csNetManager.Url_Type.STEndRoute, this.gameObject, receiveData);
	}

	private void sendEndSideScene(string sceId) {
		GM.NetMgr.SendPacket(new string[] { "sce_master_id", sceId }, csNetManager.Url_Type.STEndSideScene, this.gameObject, receiveData);
	}

	/// <summary>
	/// Parameters are sent as name/value pairs in order; this is the only request here with an
	/// error handler.
	/// </summary>
	private void sendSetSiori(string idx, string doubtInfo, string selectInfo, string doubtCnt, string doubtTry, string selectLink, string usedItem) {
		string[] paramInfo = new string[] {
			"siori_idx", idx,
			"siori_doubt_info", doubtInfo,
			"siori_doubt_try_info", doubtTry,
			"siori_doubt_cnt", doubtCnt,
			"siori_selection_info", selectInfo,
			"siori_selection_link", selectLink,
			"siori_item_id", usedItem
		};
		GM.NetMgr.SendPacket(paramInfo, csNetManager.Url_Type.STSetSiori, this.gameObject, receiveData, receiveErrorData);
	}

	/// <summary>
	/// Returns false only for an empty response. When the result check fails nothing happens, yet
	/// true is still returned. Most end calls update HP and recovery times before moving on.
	/// </summary>
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		if (jsonStr == null || jsonStr.Equals (string.Empty)) {
			return false;
		}
		JSONObject jso = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(jso)) {
			switch (type) {
			case csNetManager.Url_Type.MyGetUserState:
				csGameManager.jsoParsingUserStatus(jso);
				OnMoveToScene (csGameManager.SceneState.TOPPAGE, new csSceneSwapData (), true);
				break;
			case csNetManager.Url_Type.STEndScene:
				int hp = jsoUtil.jsoIntRead (jso, "res_data", "hp");
				GM.GameInfo.StatusInfo.HP = hp;
				string nextHpTime = jsoUtil.jsoStringRead (jso, "res_data", "ticket_update_time");
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHpTime;
				string fullHpTime = jsoUtil.jsoStringRead (jso, "res_data", "ticket_update_max_time");
				GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = fullHpTime;
				_saveManager.reset();
				receiveEndSceneProcDetect (jso);
				break;
			case csNetManager.Url_Type.STEndStage:
				int hpEs = jsoUtil.jsoIntRead (jso, "res_data", "hp");
				GM.GameInfo.StatusInfo.HP = hpEs;
				string nextHpTimeEs = jsoUtil.jsoStringRead (jso, "res_data", "ticket_update_time");
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHpTimeEs;
				string fullHpTimeEs = jsoUtil.jsoStringRead (jso, "res_data", "ticket_update_max_time");
				GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = fullHpTimeEs;
				receiveEndStageProcDetect(jso);
				break;
			case csNetManager.Url_Type.STEndRoute:
				int hpEr = jsoUtil.jsoIntRead (jso, "res_data", "hp");
				GM.GameInfo.StatusInfo.HP = hpEr;
				string nextHpTimeEr = jsoUtil.jsoStringRead (jso, "res_data", "ticket_update_time");
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHpTimeEr;
				receiveEndSceneProcDetect(jso);
				break;

			case csNetManager.Url_Type.STEndSideScene:
				int hpEss = jsoUtil.jsoIntRead (jso, "res_data", "hp");
				int icPointBefore = jsoUtil.jsoIntRead(jso, "res_data", "icpt_before");
				int icPointAfter = jsoUtil.jsoIntRead(jso, "res_data", "icpt_after");
				string missionType = jsoUtil.jsoStringRead(jso, "res_data", "mission_type");

				GM.GameInfo.StatusInfo.HP = hpEss;
				GM.GameInfo.StatusInfo.IcPoint = icPointAfter;
				GM.GameInfo.getCurrentStoryInfo<StoryInfoKaitou>().setCurrentMissionType(missionType);
				csStoryResultSwapData swapDataEss = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.KaitouSideResult);
				swapDataEss.KaitouData.setSubResultData(icPointBefore, icPointAfter);
				OnMoveResultPage(swapDataEss);
				break;
			case csNetManager.Url_Type.STSetSiori:
				csGameManager.jsoParsingUserItems(jso);
				csPopup.showPopup(ePOPUP_TYPE.OK, "@@SIORI", "COMPLETE SET SIORI");
				break;
			}
		}
		return true;
	}

	private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr) {
		return true;
	}


	/// <summary>
	/// Reads status and mission type. For KaitouOnly missions it continues the story, starts
	/// investigation or opens a result page depending on status; for other mission types everything
	/// except investigation goes to the mission page.
	/// </summary>
	private void receiveEndSceneProcThief(JSONObject jso) {
		csGameManager.jsoParsingSenarioDefaultInfo(jso);

		string missionType = jsoUtil.jsoStringRead(jso, "res_data", "mission_type");
		string status = jsoUtil.jsoStringRead(jso, "res_data", "u_sce_status");
		C.GM().GameInfo.getCurrentStoryInfo<StoryInfoKaitou>().setCurrentStatus(status);
		GM.GameInfo.getCurrentStoryInfo<StoryInfoKaitou>().setCurrentMissionType(missionType);

		switch (GM.GameInfo.getCurrentStoryInfo<StoryInfoKaitou>().CurrentMissionType) {
		case StoryInfoKaitou.MissionType.KaitouOnly:
			switch (C.GM().GameInfo.getCurrentStoryInfo<StoryInfoKaitou>().CurrentStatus) {
			case StoryInfoKaitou.Status.Story:
				useTicketThief();
				break;
			case StoryInfoKaitou.Status.Investigation:
				OnMoveToScene(csGameManager.SceneState.READY_STORY, new csSceneSwapData(), true);
				break;
			case StoryInfoKaitou.Status.Doubt:
			case StoryInfoKaitou.Status.InvestigationDoubt:
				OnMoveResultPage(csStoryResult.StoryResultType.KaitouStartDoubts);
				break;
			case StoryInfoKaitou.Status.Detect:
			case StoryInfoKaitou.Status.InvestigationDetect:
				OnMoveResultPage(csStoryResult.StoryResultType.KaitouLiars);
				break;
			default:
				csPopup.showPopup(ePOPUP_TYPE.OK, csGameManager.GetString("ER000001"), csGameManager.GetString("ER000002"));
				break;
			}
			break;
		default:
			switch (GM.GameInfo.getCurrentStoryInfo<StoryInfoKaitou>().CurrentStatus) {
			case StoryInfoKaitou.Status.Investigation:
				OnMoveToScene(csGameManager.SceneState.READY_STORY, new csSceneSwapData(), true);
				break;
			case StoryInfoKaitou.Status.Story:
			case StoryInfoKaitou.Status.Doubt:
			case StoryInfoKaitou.Status.Detect:
			case StoryInfoKaitou.Status.Unlock:
			case StoryInfoKaitou.Status.InvestigationDoubt:
			case StoryInfoKaitou.Status.InvestigationDetect:
			default:
				OnMoveMissionPage();
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Builds the side-scene list from sublist entries 0 to sublist_cnt - 1 and opens the result
	/// page with the liar result and points.
	/// </summary>
	private void receiveEndStageProcThief(JSONObject jso) {
		csGameManager.jsoParsingSenarioDefaultInfo(jso);

		string status = jsoUtil.jsoStringRead(jso, "res_data", "u_sce_status");
		C.GM().GameInfo.getCurrentStoryInfo<StoryInfoKaitou>().setCurrentStatus(status);

		string liarResult = jsoUtil.jsoStringRead(jso, "res_data", "liar_result");
		string ptBefore = jsoUtil.jsoStringRead(jso, "res_data", "pt_before");
		string ptAfter = jsoUtil.jsoStringRead(jso, "res_data", "pt_after");
		string sideMessage = jsoUtil.jsoStringRead(jso, "res_data", "side_open_message");
		int sideCnt = jsoUtil.jsoIntRead(jso, "res_data", "sublist_cnt");
		List<KaitouSideSceneData> list = new List<KaitouSideSceneData>();
		for (int i=0; i<sideCnt; i++) {
			string masterId = jsoUtil.jsoStringRead(jso, "res_data", "sublist", i, "sce_master_id");
			string sideStatus = jsoUtil.jsoStringRead(jso, "res_data", "sublist", i, "status");
			string stageTitle = jsoUtil.jsoStringRead(jso, "res_data", "sublist", i, "stage_title");
			string stageSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "sublist", i, "stage_sub_title");
			string sceType = jsoUtil.jsoStringRead(jso, "res_data", "sublist", i, "sce_type");
			int consumedHp = jsoUtil.jsoIntRead(jso, "res_data", "sublist", i, "consumed_hp");
			string thumbnailPath = jsoUtil.jsoStringRead(jso, "res_data", "sublist", i, "thumbnail");
			KaitouSideSceneData kaitouData = new KaitouSideSceneData(masterId, sideStatus, stageTitle, stageSubTitle, sceType, consumedHp, thumbnailPath);
			list.Add(kaitouData);
		}
		csStoryResultSwapData data = new csStoryResultSwapData (csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.KaitouPage);
		data.KaitouData.setResultData (liarResult, ptBefore, ptAfter, list.ToArray(), sideMessage);
		OnMoveResultPage (data);
	}

	/// <summary>
	/// Keeps the two characters at offset 9 of the previous scene id for the charge popup, updates
	/// the scene status and tries the ticket for the next scene.
	/// </summary>
	private void receiveEndSceneProcMoney(JSONObject jso) {
		string beforeSceMasterId = GM.GameInfo.CurrentStoryInfo.SceMasterId;

		csGameManager.jsoParsingSenarioDefaultInfo(jso);
		//for sceneno parsing
		if (beforeSceMasterId.Length > 11) {
			_oldSceneNum = beforeSceMasterId.Substring(9, 2);
		}
		string sceStatus = jsoUtil.jsoStringRead(jso, "res_data", "sce_status");
		StoryInfoMoney info = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
		info.setNoMapStatusData(sceStatus);
		useTicketMoney();
	}

	private void receiveEndStageProcMoney(JSONObject jso) {
		useTicketMoney();
	}

	/// <summary>
	/// Collects HP, coins and the route-end presentation data from the response and opens the money
	/// result page.
	/// </summary>
	private void receiveEndRouteProcMoney(JSONObject jso) {
		csStoryDatasMoney moneyStoryData = _storyDatas as csStoryDatasMoney;
		
		csStoryDatasMoney.EndType sceEndType = moneyStoryData.SceEndType;
		StoryInfoMoney info = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
		csStoryResult.StoryResultType resultType = csStoryResult.StoryResultType.MoneyPage;

		csGameManager.jsoParsingSenarioDefaultInfo(jso);
		string hp = jsoUtil.jsoStringRead(jso, "res_data", "hp");
		string coin = jsoUtil.jsoStringRead(jso, "res_data", "coin");
		string freeCoin = jsoUtil.jsoStringRead(jso, "res_data", "free_coin");

		GM.GameInfo.StatusInfo.HP = csAssistFunc.ToInt (hp);
		// Total coins are paid coins plus free coins.
		GM.GameInfo.StatusInfo.Coin = csAssistFunc.ToInt (coin) + csAssistFunc.ToInt (freeCoin);

		string nextHpTime = jsoUtil.jsoStringRead (jso, "res_data", "ticket_update_time");
		GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHpTime;

		string endAniFile = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "end_ani_file");
		string endAni = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "end_ani");
		string endAniSe = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "end_ani_se");

		string contentAdvice = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "content_advice");
		int contentPosX = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "content_pos_x");
		int contentPosY = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "content_pos_y");
		string imgAdvice = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "img_advice");
		int imgPosX = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "img_pos_x");
		int imgPosY = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "img_pos_y");
		string imgBg = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "img_advice_bg");

		string mapContent = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "map_content");
		int mapConPosX = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "map_content_pos_x");
		int mapConPosY = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "map_content_pos_y");
		string mapImg = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "map_img");
		int mapImgPosX = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "map_img_pos_x");
		int mapImgPosY = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "map_img_pos_y");
		string mapPopMessage = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "map_pop_message");
		string mapAniFile = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "map_ani_file");
		string mapAni = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "map_ani");
		string mapAniSe = jsoUtil.jsoStringRead (jso, "res_data", "route_end_info", "map_ani_se");

		string clearFlag = jsoUtil.jsoStringRead (jso, "res_data", "clear_flag");
		string bgFile = jsoUtil.jsoStringRead (jso, "res_data", "all_end_ani_file");
		string bgAni = jsoUtil.jsoStringRead (jso, "res_data", "all_end_ani");

		bool isClearItem = jsoUtil.jsoStringRead (jso, "res_data", "clear_item_flag").Equals ("Y");

		string clearItemTitle = jsoUtil.jsoStringRead (jso, "res_data", "clear_item_info", "title");
		string clearItemMessage = jsoUtil.jsoStringRead (jso, "res_data", "clear_item_info", "message");
		string sceStatus = jsoUtil.jsoStringRead(jso, "res_data", "sce_status");
		info.setNoMapStatusData(sceStatus);

		string masterId = _storyDatas.SceneMasterId;

		csStoryResultSwapData data = new csStoryResultSwapData (csGameManager.SceneState.NONE, 0, 0, resultType);
		data.MoneyData.setData (masterId, sceEndType, endAniFile, endAni, endAniSe, contentAdvice, contentPosX, contentPosY, imgAdvice, imgPosX, imgPosY, imgBg, clearFlag, isClearItem, clearItemTitle, clearItemMessage, bgFile, bgAni);
		data.MoneyData.ClearInfoData.setData (mapContent, mapConPosX, mapConPosY, mapImg, mapImgPosX, mapImgPosY, mapPopMessage, mapAniFile, mapAni, mapAniSe);
		OnMoveToScene(csGameManager.SceneState.STORY_RESULT, data, true);
	}

	/// <summary>
	/// next_type scene continues the story, suspect offers reinvestigation at consumed_suspect_hp,
	/// and liar goes to the liar result; any other value does nothing.
	/// </summary>
	private void endSceneDetectNextScene(JSONObject jso, string stageId) {
		string nextType = jsoUtil.jsoStringRead(jso, "res_data", "next_type");
		int needSuspectHp = jsoUtil.jsoIntRead(jso, "res_data", "consumed_suspect_hp");
		if (nextType.Equals("scene")) {
			useTicketDetect();
		} else if (nextType.Equals("suspect")) {
			useTicketForReinvetigationDetect(stageId, needSuspectHp);
		} else if (nextType.Equals("liar")) {
			csStoryResultSwapData data = new csStoryResultSwapData (csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectLiars);
			data.DetectData.setLiartStageId(stageId);
			OnMoveToScene (csGameManager.SceneState.STORY_RESULT, data, true);
		}
	}

	/// <summary>
	/// stageId is the first 8 characters of a 14-character scene id and empty otherwise. A
	/// recommendation popup, if any, holds back the next step until it is cancelled or coins are
	/// bought.
	/// </summary>
	private void receiveEndSceneProcDetect(JSONObject jso) {
		string stageId = string.Empty;
		if (!string.IsNullOrEmpty(_storyDatas.SceneMasterId) && _storyDatas.SceneMasterId.Length == "01_01_01_01_01".Length) {
			stageId = _storyDatas.SceneMasterId.Substring(0, "01_01_01".Length);
		}
		int pt = jsoUtil.jsoIntRead(jso, "res_data", "pt");
		int level = jsoUtil.jsoIntRead(jso, "res_data", "level");

		GM.GameInfo.StatusInfo.KitaPoint = pt;
		GM.GameInfo.StatusInfo.Level = level;

		string coin = jsoUtil.jsoStringRead (jso, "res_data", "coin");
		string freeCoin = jsoUtil.jsoStringRead (jso, "res_data", "free_coin");
		GM.GameInfo.StatusInfo.Coin = csAssistFunc.ToInt(coin) + csAssistFunc.ToInt(freeCoin);

		csGameManager.jsoParsingSenarioDefaultInfo(jso);
		//レコメンシナリオ
		string masterIdRecommend = jsoUtil.jsoStringRead(jso, "res_data", "sce_sub_attribute_idx");
		int prevCount = jsoUtil.jsoIntRead(jso, "res_data", "sce_sub_attribute_prev_cnt");
		if (prevCount < 0) {
			prevCount = 0;
		}
		int currentCount = jsoUtil.jsoIntRead(jso, "res_data", "sce_sub_attribute_cur_cnt");
		if (currentCount < 0) {
			currentCount = 0;
		}
		csRecommandCoinDetectInfo detectInfo = GM.StrMgr.SceSubAttribute.getRecommandCoinDetectInfo(masterIdRecommend);
		if (!object.ReferenceEquals(detectInfo, null)) {
			if (!string.IsNullOrEmpty(detectInfo.GetSaleId)) {
				csItemInfo itemInfo = GM.StrMgr.Items.getItemInfo(detectInfo.GetSaleId);
				string itemId = itemInfo.ItemId;
				csGameManager.refreshUserItemDetect(itemId, currentCount);
			}
			detectInfo.setItemCountStatus(prevCount, currentCount);
			csRecommandCoinDetectPopup detectRecommandCoinPopup = csRecommandCoinDetectPopup.createInstanceFromPrefab();
			detectRecommandCoinPopup.setData(detectInfo, _storyDatas.SceneMasterId, string.Empty);
			detectRecommandCoinPopup.evCancel += delegate () {
				endSceneDetectNextScene(jso, stageId);
			};
			detectRecommandCoinPopup.evFinishedBuyCoin += delegate () {
				endSceneDetectNextScene(jso, stageId);
			};
		} else {
			endSceneDetectNextScene(jso, stageId);
		}

	}

	/// <summary>
	/// Builds the stage result: gains in points and level, unlocked stages, the return cost and the
	/// retry flag, then opens the result scene.
	/// </summary>
	private void receiveEndStageProcDetect(JSONObject jso) {
		//得られたポイント
		int prevPt = GM.GameInfo.StatusInfo.KitaPoint;
		int prevLevel = GM.GameInfo.StatusInfo.Level;

		int pt = jsoUtil.jsoIntRead(jso, "res_data", "pt");
		int level = jsoUtil.jsoIntRead(jso, "res_data", "level");

		GM.GameInfo.StatusInfo.KitaPoint = pt;
		GM.GameInfo.StatusInfo.Level = level;

		string coin = jsoUtil.jsoStringRead (jso, "res_data", "coin");
		string freeCoin = jsoUtil.jsoStringRead (jso, "res_data", "free_coin");
		GM.GameInfo.StatusInfo.Coin = csAssistFunc.ToInt(coin) + csAssistFunc.ToInt(freeCoin);

		string liarResult = jsoUtil.jsoStringRead(jso, "res_data", "liar_result");

		bool isLiarResult = liarResult.Equals("Y");

		int liberationCnt = jsoUtil.jsoIntRead(jso, "res_data", "liberation_stage_cnt");

		List<ResultStageData> list = new List<ResultStageData>();

		// Each unlocked stage id gets _01_01 appended to make a scene id.
		for (int i = 0; i < liberationCnt; i++) {
			string stageId = jsoUtil.jsoStringRead(jso, "res_data", "liberation_stage", i, "sce_stage_id");
			string thumbnailPath = jsoUtil.jsoStringRead(jso, "res_data", "liberation_stage", i, "thumbnail");
			stageId += "_01_01";
			list.Add(new ResultStageData(stageId, thumbnailPath));
		}

		int pointStage3 = jsoUtil.jsoIntRead(jso, "res_data", "consumed_return_hp");

		string retryToLiar = jsoUtil.jsoStringRead(jso, "res_data", "retry_to_liar");
		bool isReset = retryToLiar.Equals("N");
		
		string storySceneMasterId = string.Empty;
		if (!string.IsNullOrEmpty(_storyDatas.SceneMasterId) && _storyDatas.SceneMasterId.Length == "01_01_01_01_01".Length) {
			storySceneMasterId = _storyDatas.SceneMasterId.Substring(0, "01_01_01".Length);
		}

		csStoryResult.StoryResultType type = csStoryResult.StoryResultType.None;
		if (isLiarResult) {
			type = csStoryResult.StoryResultType.DetectPerfect;
		} else {
			type = csStoryResult.StoryResultType.DetectFail;
		}
		string masterIdRecommend = jsoUtil.jsoStringRead(jso, "res_data", "sce_sub_attribute_idx");
		int prevCount = jsoUtil.jsoIntRead(jso, "res_data", "sce_sub_attribute_prev_cnt");
		if (prevCount < 0) {
			prevCount = 0;
		}
		int currentCount = jsoUtil.jsoIntRead(jso, "res_data", "sce_sub_attribute_cur_cnt");
		if (currentCount < 0) {
			currentCount = 0;
		}
		csRecommandCoinDetectInfo detectInfo = GM.StrMgr.SceSubAttribute.getRecommandCoinDetectInfo(masterIdRecommend);
		if (!object.ReferenceEquals(detectInfo, null)) {
			if (!string.IsNullOrEmpty(detectInfo.GetSaleId)) {
				csItemInfo itemInfo = GM.StrMgr.Items.getItemInfo(detectInfo.GetSaleId);
				string itemId = itemInfo.ItemId;
				csGameManager.refreshUserItemDetect(itemId, currentCount);
			}
			detectInfo.setItemCountStatus(prevCount, currentCount);
		}

		csStoryResultSwapData data = new csStoryResultSwapData (csGameManager.SceneState.NONE, 0, 0, type);
		// Gains are differences from the values held before this response; 120 points before and
		// 150 now passes 30.
		data.DetectData.setResultData(storySceneMasterId, pt - prevPt, pt, level-prevLevel, level, list, pointStage3, isReset, detectInfo);

		OnMoveToScene (csGameManager.SceneState.STORY_RESULT, data, true);
	}
	
	public static string convertToStrFromDoubtResult(DoubtResult val) {
		string ret = string.Empty;
		switch (val) {
		case DoubtResult.Success: ret = "D"; break;
		case DoubtResult.Neutral: ret = "N"; break;
		default: ret = "F"; break;
		}
		return ret;
	}
	/// <summary>
	/// Any code other than D or N gives Failed.
	/// </summary>
	public static DoubtResult convertToDoubtResultFromStr(string str) {
		DoubtResult ret = DoubtResult.Failed;
		switch (str) {
		case "D": ret = DoubtResult.Success; break;
		case "N": ret = DoubtResult.Neutral; break;
		case "F": ret = DoubtResult.Failed; break;
		}
		return ret;
	}
}
