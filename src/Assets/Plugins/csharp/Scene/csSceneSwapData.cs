/*
 * Holds data handed from one scene to the next: a base record with the previous scene state and
 * two byte init types, plus subclasses that add data for specific destinations. The sending side
 * builds a subclass with its constructor and fills nested groups through setData-style setters.
 * The receiving side reads the values back through get-only properties. Result data is split into
 * Kaitou, Money and Detect groups, and csStoryMapMoneySwapData.ClearInfo is reused inside other
 * groups to carry map clear effects. csStoryImageInfo describes a downloadable story image and its
 * platform folder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class csSceneSwapData
{
    /// <summary>
    /// Init type for the scene being entered; the parameterless constructor sets it to 0.
    /// </summary>
    public byte SceneInitType;
    /// <summary>
    /// Init type remembered for the previous scene; both OverWrite methods copy it back into
    /// SceneInitType.
    /// </summary>
    public byte ScenePrevInitType;

    /// <summary>
    /// No constructor here sets this, so it stays null until a caller assigns it.
    /// </summary>
    public csSceneSwapData PrevInitSwapData;
    public csGameManager.SceneState PrevScene;


	/// <summary>
	/// Defaults: no previous scene (SceneState.NONE) and both init types 0.
	/// </summary>
	public csSceneSwapData() {
		PrevScene = csGameManager.SceneState.NONE;
		SceneInitType = 0;
		ScenePrevInitType = 0;
	}

	public csSceneSwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ) {
		PrevScene = prev;
		SceneInitType = initType;
		ScenePrevInitType = prevInitType;
	}

	/// <summary>
	/// 前のシーンの初期化タイプで現在の初期化タイプを上書きする.
	/// </summary>
	public void OverWriteInitTypeFromPrevInitType()
    {
		// Only SceneInitType changes and ScenePrevInitType keeps its value, so calling this twice
		// gives the same result as calling it once.
		SceneInitType = ScenePrevInitType;
	}

	/// <summary>
	/// SwapDataから参照して、シーン移行先と現在シーンをセットしなおす.
	/// </summary>
	public void OverWriteInitTypeFromSwapData( csSceneSwapData data ) {
		// This reads data's ScenePrevInitType, not its SceneInitType. If data holds SceneInitType
		// 3 and ScenePrevInitType 1, this object's SceneInitType becomes 1. This object's
		// ScenePrevInitType and PrevInitSwapData are left as they were. A null data throws
		// NullReferenceException.
		PrevScene = data.PrevScene;
		SceneInitType = data.ScenePrevInitType;
	}
}

/// <summary>
/// Swap data for the story ready screen. The Money and Detect groups are created with the object,
/// so their setters can be called right after construction.
/// </summary>
public class csReadyStorySwapData : csSceneSwapData
{
    Kaitou      _kaitou;
    Money       _money    = new Money();
    Detect      _detect   = new Detect();

    public csReadyStorySwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ):
        base( prev, initType, prevInitType )
    {
    }

    public Kaitou      KaitouData      { get     { return _kaitou;      } }
    public Money       MoneyData       { get     { return _money;       } }
    public Detect      DetectData      { get     { return _detect;      } }


    public class Kaitou
    {

    }

    public class Money
    {
        /// <summary>
        /// These strings start empty rather than null, so reading them before setData returns empty
        /// strings.
        /// </summary>
        string   _sceMasterId      = string.Empty;
        string   _stageTitle       = string.Empty;
        string   _stageSubTitle    = string.Empty;
        int      _needHp;
        string   _sceneSubTitle    = string.Empty;
        string   _sceneThumbnail   = string.Empty;
        string   _sceneThumbnailUrl = string.Empty;
        int      _sceneThumbnailVer;

        /// <summary>
        /// This is the group's own ClearInfo instance and setData does not touch it. Callers fill
        /// it through ClearInfoData with ClearInfo's setData or copyData.
        /// </summary>
        csStoryMapMoneySwapData.ClearInfo  _clearInfo = new csStoryMapMoneySwapData.ClearInfo();
        bool     _isNoBtn;

        public string SceMasterId          { get    { return _sceMasterId;    } }
        public string StageTitle           { get    { return _stageTitle;     } }
        public string StageSubTitle        { get    { return _stageSubTitle;  } }
        public int    NeedHp               { get    { return _needHp;         } }
        public string SceneSubTitle        { get    { return _sceneSubTitle;  } }
        public string SceneThumbnail       { get    { return _sceneThumbnail; } }
        public string SceneThumbnailUrl    { get    { return _sceneThumbnailUrl; } }
        public int    SceneThumbnailVer    { get    { return _sceneThumbnailVer; } }
        public csStoryMapMoneySwapData.ClearInfo  ClearInfoData  { get { return _clearInfo;  } }
        public bool IsNoBtn                { get    { return _isNoBtn;  } }


        /// <summary>
        /// The parameter order differs from the field list: stageSubTitle comes before
        /// sceneSubTitle, so arguments must follow this signature. ClearInfoData and IsNoBtn are
        /// not changed here.
        /// </summary>
        public void setData( string sceMasterId, int needHp, string stageTitle, string stageSubTitle, string sceneSubTitle, string sceneThumbnail, string thumbnailUrl, int thumbnailVer )
        {
            _sceMasterId      = sceMasterId;
            _needHp           = needHp; 
            _stageTitle       = stageTitle; 
            _sceneSubTitle    = sceneSubTitle; 
            _stageSubTitle    = stageSubTitle; 
            _sceneThumbnail   = sceneThumbnail;
            _sceneThumbnailUrl= thumbnailUrl;
            _sceneThumbnailVer= thumbnailVer;
        }
        /// <summary>
        /// isFirstPlay is stored directly as IsNoBtn, so a first play reads IsNoBtn true.
        /// </summary>
        public void setReadyType( bool isFirstPlay )
        {
            _isNoBtn = isFirstPlay;
        }
    }

    /// <summary>
    /// Group id and title; both read as empty strings until setData runs.
    /// </summary>
    public class Detect
    {
        string   _groupId  = string.Empty;
        string   _title    = string.Empty;

        public string GroupId        { get { return _groupId; } }
        public string Title          { get { return _title;   } }

        public void setData( string groupId, string title )
        {
            _groupId = groupId;
            _title = title;
        }
    }
}

/// <summary>
/// Swap data for the story loading scene. The scenario master id is fixed by the constructor and
/// has no setter.
/// </summary>
public class csLoadStorySwapData : csSceneSwapData
{
    /// <summary>
    /// Null until it is assigned through MoneyReadySwapData.
    /// </summary>
    csReadyStorySwapData _moneyReadySwapData;

    bool             _isHead     = false;
    /// <summary>
    /// Both setData and setUseTicketFlag write this field, so whichever runs last decides
    /// IsUsedHPTicket.
    /// </summary>
    bool             _isUsedTicket;
    int              _usedHp;
    bool             _isNetabare;
    string           _sceMasterId = string.Empty;
    string           _sioriNo = string.Empty;


    public csLoadStorySwapData( csGameManager.SceneState prev, byte initType, byte prevInitType, string masterId ):
        base( prev, initType, prevInitType )
    {
        this._sceMasterId = masterId;
    }

    public csReadyStorySwapData MoneyReadySwapData
    {
        get { return _moneyReadySwapData; }
        set { _moneyReadySwapData = value; }
    }

    public string   SceMasterId     { get { return _sceMasterId; } }
    public bool     IsHead          { get { return _isHead; }      }
    public string   SioriNo         { get { return _sioriNo; } set { _sioriNo = value; } }
    public bool IsUsedHPTicket      { get { return _isUsedTicket; } }
    public int  UsedHp              { get { return _usedHp; } }
    public bool IsNetabare          { get { return _isNetabare; } }


    // 探偵ストーリーは isHead 専用
    public void setDetectData( bool isHead )
    {
        _isHead = isHead;
    }

    /// <summary>
    /// Sets IsUsedHPTicket and IsNetabare. UsedHp keeps whatever it held before.
    /// </summary>
    public void setData( bool isUsedTicket, bool isNetabare ){
        _isUsedTicket = isUsedTicket;
        _isNetabare = isNetabare;
    }
    /// <summary>
    /// Sets the ticket flag together with the HP amount used; IsNetabare is unchanged. For example,
    /// (true, 10) makes IsUsedHPTicket true and UsedHp 10.
    /// </summary>
    public void setUseTicketFlag( bool isUsedTicket, int needHp )
    {
        _isUsedTicket = isUsedTicket;
        _usedHp = needHp;
    }
}


/// <summary>
/// Swap data for the story play scene. All its values are fixed by the constructor and exposed
/// read-only.
/// </summary>
public class csStorySwapData : csSceneSwapData 
{
    csStoryDataManager _storyDataManager;
    csStoryDatas _storyData;
    bool _isUsedHPTicket;
    int _usedHp; 

    public csStorySwapData(csGameManager.SceneState prev, byte initType, byte prevInitType, csStoryDataManager storyDataManager, csStoryDatas storyData, bool isUsedTicket, int usedHp ) : base( prev, initType, prevInitType ) {
		_storyDataManager = storyDataManager;
		_storyData = storyData;
        _isUsedHPTicket = isUsedTicket;
        _usedHp = usedHp;
	}

    public bool IsUsedHPTicket{
        get{ return _isUsedHPTicket; }
    }
    public int usedHp {
        get { return _usedHp; }
    }

	~csStorySwapData() {
		_storyData = null;
		_storyDataManager = null;
	}

	public csStoryDataManager StoryDataManager { 
		get { return _storyDataManager; }
	}
	public csStoryDatas StoryData {
		get { return _storyData; }
	}

}



/// <summary>
/// Swap data for the story result scene. The Kaitou, Money and Detect groups are all created with
/// the object, and the result type is fixed by the constructor. The liar-related properties and
/// methods on this class forward only to the Detect group, not to Kaitou.
/// </summary>
public class csStoryResultSwapData : csSceneSwapData
{
    Kaitou                           _kaitou = new Kaitou();
    Money                            _money = new Money();
    Detect                           _detect = new Detect();

    csStoryResult.StoryResultType _resultType;

    public csStoryResultSwapData(csGameManager.SceneState prev, byte initType, byte prevInitType, csStoryResult.StoryResultType resultType) : base(prev, initType, prevInitType) {
        _resultType = resultType;
    }


    public Kaitou       KaitouData      { get     { return _kaitou;      } }
    public Money        MoneyData       { get     { return _money;       } }
    public Detect       DetectData      { get     { return _detect;      } }

    public csStoryResult.StoryResultType ResultType
    {
        get { return _resultType; }
    }

    /// <summary>
    /// These five properties read through to _detect. They show whatever Detect's setLiarList,
    /// selectLiar and setLiarSelectResult last stored.
    /// </summary>
    public string   LiarId              { get    { return _detect.LiarId; } }
    public List<csStoryResultLiarInfo>  LiarList     { get { return _detect.LiarList; }   }
    public List<csStoryResultSpeechInfo> SpeechList  { get { return _detect.SpeechList; } }
    public csStoryResultLiarInfo        SelectedLiar { get { return _detect.SelectedLiar; } }
    public string                       SelectedResult { get { return _detect.SelectedResult; } }

    public void setResultData( 
        string clearType,
        string curExp,
        string addExp,
        KaitouSideSceneData[] sideDatas,
        string unlockMessage 
    ){

        Debug.Log( "WHY !? " );

    }

    public void setLiarList( 
        string liarId, 
        List<csStoryResultLiarInfo> liarList, 
        List<csStoryResultSpeechInfo> speechList 
    ){
        // Forwards to Detect; the Kaitou group's own liar list is not filled by this call.
        _detect.setLiarList( liarId, liarList, speechList );
    }

    public void selectLiar( csStoryResultLiarInfo liar ){
        _detect.selectLiar( liar );
    }

    public void setLiarSelectResult( string result, int  point )
    {
        // Forwards to Detect, where point replaces the AddPT value stored earlier by
        // setResultData.
        _detect.setLiarSelectResult( result, point );
    }


    public void setSubResultData(
        int prevIcPt,
        int afterIcPt
    ) 
    {
    }


    /// <summary>
    /// Result values for the Kaitou story type, filled through this group's own setters reached via
    /// KaitouData.
    /// </summary>
    public class Kaitou
    {

        string   _clearType;
        int      _curExp;
        int      _addExp;
        KaitouSideSceneData[]
                 _sideDatas;
        string   _unlockMessage;
        string   _liarId;

        List<csStoryResultLiarInfo>    _liarList;

        List<csStoryResultSpeechInfo>  _speechList;
        csStoryResultLiarInfo          _selectedLiar;
        string   _selectedResult;
        int      _prevIcPT;
        int      _afterIcPT;

        public string ClearType            { get    { return _clearType; }      }
        public int    CurExp               { get    { return _curExp; }           }
        public int    AddExp               { get    { return _addExp; }           }
        public KaitouSideSceneData[] KaitouSideSceneDatas
                                           { get    { return _sideDatas; }    }
        public string UnLockMessage        { get    { return _unlockMessage; } }
        public string LiarId               { get    { return _liarId; } }
        public List<csStoryResultLiarInfo>   LiarList      { get { return _liarList; }   }
        public List<csStoryResultSpeechInfo> SpeechList    { get { return _speechList; } }
        public csStoryResultLiarInfo         SelectedLiar  { get { return _selectedLiar; } }
        public string                        SelectedResult { get { return _selectedResult; } }
        public int                           PrevIcPt { get{ return _prevIcPT;} }
        public int                           AfterIcPt { get{ return _afterIcPT;} }




        /// <summary>
        /// curExp and addExp arrive as strings and are converted with csAssistFunc.ToInt before
        /// they are stored.
        /// </summary>
        public void setResultData( 
                string clearType,
                string curExp,
                string addExp,
                KaitouSideSceneData[] sideDatas,
                string unlockMessage 
            ){

				this._clearType = clearType;
				this._curExp = csAssistFunc.ToInt(curExp);
				this._addExp = csAssistFunc.ToInt(addExp);
                this._sideDatas = sideDatas;
				this._unlockMessage = unlockMessage;
            }

        public void setLiarList( 
            string liarId, 
            List<csStoryResultLiarInfo> liarList, 
            List<csStoryResultSpeechInfo> speechList 
        ){
                _liarId = liarId;
                // The lists are kept by reference, so later changes the caller makes to them show
                // through LiarList and SpeechList.
                _liarList = liarList;
                _speechList = speechList;
            }

        public void selectLiar( csStoryResultLiarInfo liar ){
            _selectedLiar = liar;
        }

        /// <summary>
        /// point overwrites AddExp, replacing the value from setResultData; whichever of the two
        /// runs last decides AddExp.
        /// </summary>
        public void setLiarSelectResult( string result, int  point )
        {
            _selectedResult = result;
            _addExp = point;
        }

        /// <summary>
        /// Stores the before and after values that PrevIcPt and AfterIcPt read back.
        /// </summary>
        public void setSubResultData(
                int prevIcPt,
                int afterIcPt
            )
        {
            _prevIcPT = prevIcPt;
            _afterIcPT = afterIcPt;
        }
    }

    /// <summary>
    /// Result values for the money story type: end animations, advice text and image layout, clear
    /// kind and clear item text.
    /// </summary>
    public class Money
    {
        /// <summary>
        /// Clear kind parsed from a two-letter code in setData. Normal is also the value used when
        /// the code is not recognised.
        /// </summary>
        public enum ClearType
        {
            Normal,
            GMGE,
            GOODALL,
            ALLEND,
            NOEF,
        };

        string   _prevScenemasterId;
        csStoryDatasMoney.EndType _endType;
        string   _endAnimationFile;
        string   _endAnimation;
        string   _endAnimationSe;
        string   _allEndAnimationFile;
        string   _allEndAnimation;
        string   _contentAdvice;
        int      _contentPosX;
        int      _contentPosY;
        string   _imgAdvice;
        int      _imgPosX;
        int      _imgPosY;
        string   _imgAdviceBG;
        ClearType _clearFlag;
        bool _isClearItem;
        string _clearItemTitle;
        string _clearItemMessage;

        /// <summary>
        /// A separate ClearInfo instance that setData does not fill.
        /// </summary>
        csStoryMapMoneySwapData.ClearInfo  _clearInfo = new csStoryMapMoneySwapData.ClearInfo();

        public string   PrevSceneMasterId { get    { return _prevScenemasterId; }}
        public csStoryDatasMoney.EndType SceEndType { get    { return _endType; }        }
        public string   EndAnimationFile  { get    { return _endAnimationFile; }   }
        public string   EndAnimationSE    { get    { return _endAnimationSe; }     }
        public string   EndAnimation      { get    { return _endAnimation; }       }
        public string   AllEndAnimationFile  { get    { return _allEndAnimationFile; }   }
        public string   AllEndAnimation      { get    { return _allEndAnimation; }       }
        public string   ContentAdvice     { get    { return _contentAdvice; }      }
        public int      ContentPosX       { get    { return _contentPosX; }        }
        public int      ContentPosY       { get    { return _contentPosY; }        }
        public string   ImgAdvice         { get    { return _imgAdvice; }          }
        public int      ImagePosX         { get    { return _imgPosX; }            }
        public int      ImagePosY         { get    { return _imgPosY; }            }
        public string   ImgAdviceBG       { get    { return _imgAdviceBG; }        }
        public ClearType ClearFlag         { get    { return _clearFlag; } }
        public bool     isClearItem       { get    { return _isClearItem; } }
        public string   ClearItemTitle    { get    { return _clearItemTitle; } }
        public string   ClearItemMessage  { get    { return _clearItemMessage; } }

        public csStoryMapMoneySwapData.ClearInfo ClearInfoData {
            get { return _clearInfo; }
        }

        /// <summary>
        /// Copies every argument into its field and converts clearFlag to ClearType. ClearInfoData
        /// is not changed.
        /// </summary>
        public void setData( 
            string prevSceneMasterId,
            csStoryDatasMoney.EndType endType,
            string endAniFile,
            string endAni,
            string endSe,

            string strAdvice,
            int advicePosX,
            int advicePosY,

            string imgAdvice,
            int imgPosX,
            int imgPosY,
            string imgAdviceBG,

            string clearFlag,
            bool isClearItem,
            string clearItemTitle,
            string clearItemMessage,
            string allEndAniFile,
            string allEndAni
            )
        {    
            _prevScenemasterId = prevSceneMasterId;
            _endType = endType;
            _endAnimationFile = endAniFile;
            _endAnimation = endAni;
            _endAnimationSe = endSe;

            _contentAdvice = strAdvice;
            _contentPosX   = advicePosX;
            _contentPosY   = advicePosY;

            _imgAdvice     = imgAdvice;
            _imgPosX       = imgPosX;
            _imgPosY       = imgPosY;
            _imgAdviceBG   = imgAdviceBG;

            // Code to enum mapping: "NR" gives Normal, "EM" GMGE, "AC" GOODALL, "ED" ALLEND and
            // "XX" NOEF. Any other value, including null or lowercase "ed", goes to default and
            // gives Normal. An unknown code therefore reads the same as a normal clear.
            switch( clearFlag )
            {
                case "NR": _clearFlag = ClearType.Normal; break;
                case "EM": _clearFlag = ClearType.GMGE; break;
                case "AC": _clearFlag = ClearType.GOODALL; break;
                case "ED": _clearFlag = ClearType.ALLEND; break;
                case "XX": _clearFlag = ClearType.NOEF; break;
                default: _clearFlag = ClearType.Normal; break;
            }
            _isClearItem = isClearItem;
            _clearItemTitle = clearItemTitle;
            _clearItemMessage = clearItemMessage;
            _allEndAnimationFile = allEndAniFile;
            _allEndAnimation = allEndAni;

        }
    }

    /// <summary>
    /// Result values for the detective story type: points, level, stage id, liar selection data,
    /// retry cost and a recommendation panel.
    /// </summary>
    public class Detect
    {
        string   _clearType;
        int      _curPt;
        int      _addPt;
        int      _curLev;
        int      _addLev;
        string   _stageId;
        bool     _isReinvestigationFromBad;
        string   _liarId;

        List<csStoryResultLiarInfo>    _liarList;

        List<csStoryResultSpeechInfo>  _speechList;
        csStoryResultLiarInfo          _selectedLiar;
        string   _selectedResult;
        List<ResultStageData>          _resultStageList;
        int               _needRetryHp;
        bool              _isRetryToReinvestigation;
        csRecommandCoinDetectInfo   _recommandInfo;

        public int          AddPT           { get { return _addPt;   } }
        public int          CurPT           { get { return _curPt;   } }
        public int          AddLevel        { get { return _addLev;  } }
        public int          CurLevel        { get { return _curLev;  } }
        public string       StageID         { get { return _stageId; } }
        public string       LiarId          { get { return _liarId; } }
        public List<csStoryResultLiarInfo>   LiarList      { get { return _liarList; }   }
        public List<csStoryResultSpeechInfo> SpeechList    { get { return _speechList; } }
        public csStoryResultLiarInfo         SelectedLiar  { get { return _selectedLiar; } }
        public string                        SelectedResult { get { return _selectedResult; } }
        public List<ResultStageData>    ResultStageList     { get { return _resultStageList; } }


        public int  NeedRetryHp {get{return _needRetryHp; }}
        public bool IsRetryToReinvestigation{get{return _isRetryToReinvestigation; }}
        public bool IsReinvestigationFromBad{get { return _isReinvestigationFromBad;}}
        public csRecommandCoinDetectInfo RecommandInfo { get { return _recommandInfo; } }

        /// <summary>
        /// Stores all arguments, keeping list and recommandInfo by reference. Liar data and
        /// IsReinvestigationFromBad are not touched.
        /// </summary>
        public void setResultData( 
            string stageId,
            int addPt,
            int curPt,
            int addLev,
            int curLev,
            List<ResultStageData> list,
            int needRetryHp,
            bool isRetryToReinvestigation,
            csRecommandCoinDetectInfo recommandInfo
        )
        {
            _stageId = stageId;
			_addPt = addPt;
			_curPt = curPt;
			_addLev = addLev;
			_curLev = curLev;
			_resultStageList = list;
			_needRetryHp = needRetryHp;
			_isRetryToReinvestigation = isRetryToReinvestigation;
            _recommandInfo = recommandInfo;
        }

        public void setLiarList( 
            string liarId, 
            List<csStoryResultLiarInfo> liarList, 
            List<csStoryResultSpeechInfo> speechList 
        ){
            _liarId = liarId;
            _liarList = liarList;
            _speechList = speechList;
        }

        public void selectLiar( csStoryResultLiarInfo liar ){
            _selectedLiar = liar;
        }

        /// <summary>
        /// point replaces AddPT. When this runs after setResultData, AddPT shows the liar selection
        /// points instead.
        /// </summary>
        public void setLiarSelectResult( string result, int  point )
        {
            _selectedResult = result;
            _addPt = point;
        }

        /// <summary>
        /// This and setLiartStageId both only overwrite StageID; neither changes
        /// IsReinvestigationFromBad.
        /// </summary>
        public void setReinvestigationStageId( string stageId )
        {
            _stageId = stageId;
        }

        public void setLiartStageId( string stageId )
        {
            _stageId = stageId;
        }

        /// <summary>
        /// Sets the flag to true. Nothing in this class sets it back to false, so it stays true for
        /// the life of this object.
        /// </summary>
        public void setReinvestigationFromBadend( string stageId )
        {
            _stageId = stageId;
            _isReinvestigationFromBad = true;
        }

    }
}

/// <summary>
/// Swap data for the Kaitou story map; GroupId is null until setOpenSubListGroupId runs.
/// </summary>
public class csStoryMapKaitouSwapData : csSceneSwapData
{
    string   _groupId;

    public csStoryMapKaitouSwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ) : base( prev, initType, prevInitType )
    {
    }

    public string GroupId   { get { return _groupId; } }

    public void setOpenSubListGroupId( string groupId )
    {
        _groupId = groupId;
    }
}

/// <summary>
/// Swap data for the detective story map; JumpSceneId is null until setData runs.
/// </summary>
public class csStoryMapDetectSwapData : csSceneSwapData
{
    string   _jumpSceneId;
    

    public csStoryMapDetectSwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ) : base( prev, initType, prevInitType )
    {
    }
    public string JumpSceneId { get { return _jumpSceneId; } }

    public void setData( string jumpSceneId )
    {
        _jumpSceneId = jumpSceneId;
    }
}

/// <summary>
///  マネーのシーンというよりは、「シーン移行時のクリア情報を吸収する」クラス。
/// </summary>
public class csStoryMapMoneySwapData : csSceneSwapData
{
    /// <summary>
    /// Advice is explicitly 2 and Money is 0, so no member has the value 1.
    /// </summary>
    public enum SceneType { Money, Advice = 2 }

    string   _jumpSceneId;

    /// <summary>
    /// Clear effects to show on the map. The instance is created with the object and filled through
    /// ClearInfoData.
    /// </summary>
    ClearInfo _clearInfo = new ClearInfo();

    public csStoryMapMoneySwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ) : base( prev, initType, prevInitType )
    {
    }

    public ClearInfo ClearInfoData { get { return _clearInfo; } }

    public string JumpSceneId    { get { return _jumpSceneId; } }
    /// <summary>
    /// The group id is the first 8 characters of the scene id, 8 being the length of "00_00_00".
    /// For the scene id "01_02_03_04" it returns "01_02_03". A null, empty or shorter id returns an
    /// empty string instead of throwing.
    /// </summary>
    public string JumpGroupId
    {
        get
        {
            int  index = "00_00_00".Length;
            if ( !string.IsNullOrEmpty( _jumpSceneId ) && _jumpSceneId.Length >= index)
            {
                return _jumpSceneId.Substring( 0, index );
            }
            return string.Empty;
        }
    }


    public void setData( string jumpSceneId )
    {
        _jumpSceneId = jumpSceneId;
    }


    /// <summary>
    /// Map clear effect: content text and image names with their positions, a popup message, and
    /// animation file, name and sound names.
    /// </summary>
    public class ClearInfo
    {
        string _mapContent;
        int _mapContentPosX;
        int _mapContentPosY;
        string _mapImg;
        int _mapImgPosX;
        int _mapImgPosY;
        string _mapPopMessage;
        string _mapAniFile;
        string _mapAni;
        string _mapAniSe;

        public string MapContent { get { return _mapContent; } }
        public int MapContentPosX { get { return _mapContentPosX; } }
        public int MapContentPosY { get { return _mapContentPosY; } }
        public string MapImg { get { return _mapImg; } }
        public int MapImgPosX { get { return _mapImgPosX; } }
        public int MapImgPosY { get { return _mapImgPosY; } }
        public string MapPopMessage { get { return _mapPopMessage; } }
        public string MapAniFile { get { return _mapAniFile; } }
        public string MapAni { get { return _mapAni; } }
        public string MapAniSe { get { return _mapAniSe; } }


        public void setData(
            string mapContent,
            int mapContentPosX,
            int mapContentPosY,
            string mapImg,
            int mapImgPosX,
            int mapImgPosY,
            string mapPopMessage,
            string mapAniFile,
            string mapAni,
            string mapAniSe
            )
        {
            _mapContent = mapContent;
            _mapContentPosX = mapContentPosX;
            _mapContentPosY = mapContentPosY;
            _mapImg = mapImg;
            _mapImgPosX = mapImgPosX;
            _mapImgPosY = mapImgPosY;
            _mapPopMessage = mapPopMessage;
            _mapAniFile = mapAniFile;
            _mapAni = mapAni;
            _mapAniSe = mapAniSe;


        }
        /// <summary>
        /// Copies all ten values from data through its properties. A null data throws
        /// NullReferenceException.
        /// </summary>
        public void copyData(
            ClearInfo data
            )
        {
            _mapContent = data.MapContent;
            _mapContentPosX = data.MapContentPosX;
            _mapContentPosY = data.MapContentPosY;
            _mapImg = data.MapImg;
            _mapImgPosX = data.MapImgPosX;
            _mapImgPosY = data.MapImgPosY;
            _mapPopMessage = data.MapPopMessage;
            _mapAniFile = data.MapAniFile;
            _mapAni = data.MapAni;
            _mapAniSe = data.MapAniSe;

        }
        /// <summary>
        /// True when at least one of MapContent, MapPopMessage or MapAniFile is non-empty. MapImg,
        /// MapAni and MapAniSe on their own do not count. For example, only MapImg set gives false,
        /// while only MapPopMessage set gives true.
        /// </summary>
        public bool isHaveClearData
        {
            get { return !(string.IsNullOrEmpty( _mapContent ) && string.IsNullOrEmpty( _mapPopMessage ) && string.IsNullOrEmpty( _mapAniFile )); }
        }



    }

}

/// <summary>
/// Swap data for the Kaitou mission scene; it adds nothing to the base fields.
/// </summary>
public class csMissionKaitouSwapData : csSceneSwapData
{
	public csMissionKaitouSwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ) : base( prev, initType, prevInitType )
    {
    }
}

/// <summary>
/// Describes a story image to fetch: url, path, file name, extension and version, plus a folder
/// chosen by platform.
/// </summary>
public class csStoryImageInfo
{
    int _version;
    string _url = string.Empty;
    string _filename = string.Empty;
    string _path = string.Empty; 
    string _osPath = string.Empty;
    string _ex = string.Empty;

    public csStoryImageInfo( string url, string path, string filename, int version, string ex )
    {
        _url = url;
        _path = path;
        _filename = filename;
        _version = version;
        // The platform folder is fixed at construction. Android gives "Android/"; any other
        // platform, including the editor, gives "iOS/".
        _osPath = ( Application.platform == RuntimePlatform.Android ) ? "Android/" : "iOS/";
        _ex = ex;
    }

    public string Filename { get { return _filename; } }
    /// <summary>
    /// The parts are joined with no separator, so any dot must be part of the extension: "story01"
    /// plus ".png" gives "story01.png".
    /// </summary>
    public string FilenameWithEx { get { return _filename + _ex; } }
	public string OsPath   { get { return _osPath; } }
    public string Path     { get { return _path; } }
    public string Url { get { return _url; } }
    public int Version { get { return _version; } }
    public string Ex { get { return _ex; } }
}
