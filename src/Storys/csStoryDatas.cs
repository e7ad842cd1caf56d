/*
 * Story data containers filled per scene and read by the story flow. The base class holds scene
 * titles, end flags, an end-type code, a bookmark object and four lists of scene, choice, chosen
 * and after-download image data. setData stores the scalar fields and the addData overloads append
 * to the lists. clearData resets it all, and subclasses extend it for their own fields. The
 * detection variant adds group, detect, suspect and decision ids plus suspect and suspect-master
 * lists, with a lookup by suspect id. SuspectData and SuspectMasterData turn server strings into
 * typed fields at construction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

/// <summary>
/// csStoryDatas.cs
/// ストーリー遷移を各メソッドで確認事項を処理し、各データクラスに配布するクラス
/// </summary>
///
/// <interface>
/// ・処理の起点＝このクラスの値をセットしたら、csStoryDatasManagerに入り、各データクラスに配布する
/// </iterface>
///
/// <see>
/// ・ここを変更するとき＝ストーリーデータ設計が変更になったとき
/// </see>
///
public class csStoryDatas
{
    ///--------------------------------------------
    /// メンバ変数
    ///--------------------------------------------
    protected bool _stageEndFlag = false;
    /// <summary>
    /// The four end flags are set only by setData and reset to false by clearData.
    /// </summary>
    protected bool _sceneEndFlag = false;
    protected bool _routeEndFlag = false;
    protected bool _firstBadEndFlag = false;
    /// <summary>
    /// The list getters below hand out these same list instances, so callers see later adds, and
    /// clearData empties any list a caller still holds.
    /// </summary>
    protected List<SceneData> _sceneDataList = new List<SceneData>();
    protected List<SelectData> _selectDataList = new List<SelectData>();
    protected List<SelectedData> _selectedDataList = new List<SelectedData>();
    protected List<csStoryImageInfo> _afterDownloadImgList = new List<csStoryImageInfo>();
    /// <summary>
    /// Not reset by clearData, so used position keys persist across clears until a caller empties
    /// the list.
    /// </summary>
    protected List<string> _listUsedPosKey = new List<string>();

    protected string _sceneMasterId = string.Empty;
    protected string _stageTitle = string.Empty;
    protected string _stageSubTitle = string.Empty;
    protected string _sceneSubTitle = string.Empty;
    protected string _endType = string.Empty;

    /// <summary>
    /// Defaults to a detection bookmark object; clearData resets it but never replaces it with
    /// another type.
    /// </summary>
    protected SioriData _sioriData = new SioriDataDetect();

    ///--------------------------------------------
    /// プロパティ
    ///--------------------------------------------
    public List<string> ListUsedPosKey { get { return _listUsedPosKey; } }

    ///--------------------------------------------
    // メソッド
    ///--------------------------------------------
    public csStoryDatas()
    {
    }

    public T getSioriData<T>() where T : class
    {
        // Uses an as-cast, so asking for a type the stored bookmark object is not yields null
        // rather than an exception.
        return _sioriData as T;
    }

    /// <summary>
    /// デストラクタ
    /// </summary>
    ~csStoryDatas()
    {
        // clearData is virtual, so here it runs the most derived override, e.g. csStoryDatasDetect
        // also empties its suspect lists, before the references are dropped.
        clearData();

        _sceneDataList = null;
        _selectDataList = null;
        _selectedDataList = null;
        _afterDownloadImgList = null;

        _stageTitle = null;
        _sioriData = null;
    }

    /// <summary>
    /// シーンマスター時ＩＤ
    /// </summary>
    public string SceneMasterId { get { return _sceneMasterId; } }	// getter

    /// <summary>
    /// ステージタイトル
    /// </summary>
    public string StageTitle { get { return _stageTitle; } }	    // getter

    /// <summary>
    /// ステージサブタイトル
    /// </summary>
    public string StageSubTitle { get { return _stageSubTitle; } }	// getter

    /// <summary>
    /// シーンのサブタイトル
    /// </summary>
    public string SceneSubTitle { get { return _sceneSubTitle; } }	// getter

    /// <summary>
    /// ステージ終了フラグ
    /// </summary>
    public bool StageEndFlag { get { return _stageEndFlag; } }	    // getter

    /// <summary>
    /// シーン終了フラグ
    /// </summary>
    public bool SceneEndFlag { get { return _sceneEndFlag; } }	    // getter

    /// <summary>
    /// Bad初回真犯人ＥＮＤフラグ
    /// </summary>
    public bool FirstBadEndFlag { get { return _firstBadEndFlag; } }

    /// <summary>
    /// シナリオルート終了フラグ
    /// </summary>
    public bool RouteEndFlag { get { return _routeEndFlag; } }	    // getter

    /// <summary>
    /// EndTypeStr
    /// </summary>
    public string EndTypeStr { get { return _endType; } }	// getter

    /// <summary>
    /// ストーリーデータ設定処理
    /// </summary>
    public void setData(string sceneMasterId, string stageTitle, string subTitle, string sceneSubTitle, bool stageEndFlag, bool sceneEndFlag, bool routeEndFlag, string stageEndType, bool firstBadEndFlag)
    {
        // Overwrites every scalar field including the end-type code, but leaves the lists and the
        // bookmark object untouched.
        _sceneMasterId = sceneMasterId;
        _stageTitle = stageTitle;
        _stageSubTitle = subTitle;
        _sceneSubTitle = sceneSubTitle;
        _stageEndFlag = stageEndFlag;
        _sceneEndFlag = sceneEndFlag;
        _routeEndFlag = routeEndFlag;
        _firstBadEndFlag = firstBadEndFlag;
        _endType = stageEndType;
    }

    /// <summary>
    /// クリアデータ処理
    /// </summary>
    public virtual void clearData()
    {

        _sceneMasterId = string.Empty;
        _stageTitle = string.Empty;
        _stageSubTitle = string.Empty;
        _sceneSubTitle = string.Empty;
        // The bookmark object is reset in place, so any reference returned earlier by getSioriData
        // sees the cleared state.
        _sioriData.clearData();

        _stageEndFlag = false;
        _sceneEndFlag = false;
        _routeEndFlag = false;
        _firstBadEndFlag = false;

        _endType = string.Empty;

        // Lists are emptied rather than replaced, keeping references handed out by the getters
        // valid.
        _sceneDataList.Clear();
        _selectDataList.Clear();
        _selectedDataList.Clear();
        _afterDownloadImgList.Clear();
    }

    /// <summary>
    /// シーンデータリスト追加処理
    /// </summary>
    public List<SceneData> getDataList() { return _sceneDataList; }	// getter
    /// <summary>
    /// Entries are appended in call order with no duplicate check.
    /// </summary>
    public void addData(SceneData data)
    {
        _sceneDataList.Add(data);
    }

    /// <summary>
    /// 選択肢リスト追加処理
    /// </summary>
    public List<SelectData> getSelectList() { return _selectDataList; }	// getter
    public void addData(SelectData data)
    {
        _selectDataList.Add(data);
    }

    /// <summary>
    /// ユーザーの選択肢リスト追加処理
    /// </summary>
    public List<SelectedData> getSelectedList() { return _selectedDataList; }	// getter

    /// <summary>
    /// Linear scan that returns the link of the first entry whose localId matches, so a duplicate
    /// localId never shadows an earlier one. Returns null when nothing matches or the list is
    /// empty.
    /// </summary>
    public string getSelectedDataAtLocalId(string localId)
    {
        string retLink = null;

        foreach (SelectedData data in _selectedDataList)
        {
            if (data.localId.Equals(localId))
            {
                retLink = data.link;
                break;
            }
        }

        return retLink;
    }

    public void addData(SelectedData data)
    {
        _selectedDataList.Add(data);
    }

    /// <summary>
    /// ロード後のダウンロードデータのリスト追加処理
    /// </summary>
    public List<csStoryImageInfo> getAfterDownloadList() { return _afterDownloadImgList; }	// getter
    public void addData(csStoryImageInfo data)
    {
        _afterDownloadImgList.Add(data);
    }
}

/// <summary>
/// The three empty subclasses below add nothing to their bases.
/// </summary>
public class SceneDataDetect : SceneData
{
}

public class SelectDataDetect : SelectData
{
}

public class SelectedDataDetect : SelectedData
{
}

public class SioriDataDetect : SioriData
{
    /// <summary>
    /// Not reset by the clearData override below, which only defers to the base.
    /// </summary>
    public int sioriSuspectPlayCnt;

    public override void clearData()
    {
        base.clearData();
    }
}

public class SuspectMasterData
{
    private string _suspectId = string.Empty;
    private int _limit = 0;
    private string _linkDicision = string.Empty;

    /// <summary>
    /// The limit arrives as text and is converted once here through csAssistFunc.ToInt; the id and
    /// link are stored as given.
    /// </summary>
    public SuspectMasterData(string suspectId, string limit, string linkDicision)
    {
        this._suspectId = suspectId;
        this._limit = csAssistFunc.ToInt(limit);
        this._linkDicision = linkDicision;
    }
    
    /// <summary>
    /// Suspect Id
    /// </summary>
    public string SuspectId { get { return _suspectId; } }
    
    /// <summary>
    /// Flag count
    /// </summary>
    public int Limit { get { return _limit; } }
    
    /// <summary>
    /// Link for decision
    /// </summary>
    public string LinkDicision { get { return _linkDicision; } }
}

public class SuspectData
{
    private string _suspectId = string.Empty;  /* 容疑者ID */
    private int _charNo = 0;  /* 顔写真No */
    private string _relationship = string.Empty; /* 容疑者名 */
    private int _pt = 0 ;  /* 推理EP */
    private int _playCnt = 0;
    private string _hint = string.Empty;  /* ヒント */
    private string _link = string.Empty;  /* リンク */
    private string _linkOver = string.Empty;  /* 制限超過時のリンク */
    private string _linkMax = string.Empty;  /* 制限クリア後リンク */
    /* 制限値は、マスターから引っ張る */

    /* constructor */
    public SuspectData(string suspectId, string charNo, string relationship, string pt, string hint, string link, string PlayCnt)
    {
        this._suspectId = suspectId;
        this._charNo = csAssistFunc.ToInt(charNo);
        this._relationship = relationship;
        this._pt = csAssistFunc.ToInt(pt);
        this._hint = hint;
        this._link = link;
        this._playCnt = csAssistFunc.ToInt(PlayCnt);
    }

    /// <summary>
    /// ID
    /// </summary>
    public string SuspectId { get { return _suspectId; } }
    
    /// <summary>
    /// CharNo
    /// </summary>
    public int CharNo { get { return _charNo; } }

    /// <summary>
    /// Relationship
    /// </summary>
    public string Relationship { get { return _relationship; } }

    /// <summary>
    /// Pt
    /// </summary>
    public int PT { get { return _pt; } }

    /// <summary>
    /// Hint
    /// </summary>
    public string Hint { get { return _hint; } }

    /// <summary>
    /// Links for story decision
    /// </summary>
    public string Link { get { return _link; } }

    /// <summary>
    /// 制限超過時のリンク
    /// </summary>
    public string LinkOver { get { return _linkOver; } }

    /// <summary>
    /// 制限クリア後リンク
    /// </summary>
    public string LinkMax { get { return _linkMax; } }

    /// <summary>
    /// PlayCnt
    /// </summary>
    public int PlayCnt { get { return _playCnt; } }
}

public class csStoryDatasDetect : csStoryDatas
{
    /// <summary>
    /// These four ids start null and become empty strings only after clearData; setData stores
    /// whatever it is given.
    /// </summary>
    private string _groupId;
    private string _detectId;
    private string _suspectId;
    private string _decisionId;
    private List<SuspectData> _listSuspectData = new List<SuspectData>();
    private List<SuspectMasterData> _listSuspectMasterData = new List<SuspectMasterData>();

    public List<SuspectData> ListSuspectData { get { return _listSuspectData; } }
    public List<SuspectMasterData> ListSuspectMasterData { get { return _listSuspectMasterData; } }

    /// <summary>
    /// Group Id for story progress flag count check.
    /// </summary>
    public string GroupId { get { return _groupId; } }

    /// <summary>
    /// DetectId
    /// </summary>
    public string DetectId { get { return _detectId; } }
    
    /// <summary>
    /// Suspect id
    /// 
    /// (非推奨) 本来は容疑者の推理シーンＩＤで判定してほしかったが、StoryMaster.csvが汚れているため
    /// </summary>
    public string SuspectId { get { return _suspectId; } }	

    /// <summary>
    /// Decision suspect id, same as scenario id per suspect.
    /// </summary>
    public string DecisionId { get { return _decisionId; } }

    /// <summary>
    /// Destructor
    /// </summary>
    ~csStoryDatasDetect()
    {
    }

    /// <summary>
    /// Extends the base setData with four ids. The first nine arguments go to the base in the same
    /// order, and only the ids are stored here.
    /// </summary>
    public void setData(string sceneMasterId,
                        string stageTitle,
                        string stageSubTitle,
                        string sceneSubTitle,
                        bool stageEndFlag,
                        bool sceneEndFlag,
                        bool routeEndFlag,
                        string stageEndType,
                        bool firstBadEndFlag,
                        string groupId,
                        string detectId,
                        string suspectId,
                        string decisionId)
    {
        base.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, stageEndFlag, sceneEndFlag, routeEndFlag, stageEndType, firstBadEndFlag);

        this._groupId = groupId;
        this._suspectId = suspectId;
        this._detectId = detectId;
        this._decisionId = decisionId;
    }

    /// <summary>
    /// clear the data
    /// </summary>
    public override void clearData()
    {
        // The base reset runs first, then the ids are set to empty and both suspect lists are
        // emptied in place.
        base.clearData();

        _groupId = string.Empty;
        _suspectId = string.Empty;
        _detectId = string.Empty;
        _decisionId = string.Empty;
        _listSuspectData.Clear();
        _listSuspectMasterData.Clear();
    }

    /// <summary>
    /// Add suspect data to list 
    /// </summary>
    public void addSuspectData(SuspectData data)
    {
        // Appended in call order; duplicate suspect ids are kept, and getSuspectMasterData only
        // searches the master list.
        _listSuspectData.Add(data);
    }

    /// <summary>
    /// Add suspect master data to list
    /// </summary>
    public void addSuspectMasterData(SuspectMasterData data)
    {
        _listSuspectMasterData.Add(data);
    }

    /// <summary>
    /// Returns the first master entry whose SuspectId equals the argument, or null when none
    /// matches or the list is empty.
    /// </summary>
    public SuspectMasterData getSuspectMasterData(string suspectId)
    {
        SuspectMasterData suspectMasterData = null;

        for (int i = 0; i < this._listSuspectMasterData.Count; i++)
        {
            var targetData = this._listSuspectMasterData[i];

            if (targetData.SuspectId.Equals(suspectId) == false)
                continue;

            suspectMasterData = targetData;
            break;
        }

        return suspectMasterData;
    }
}

public class RowDetectData : csStory.RowData
{
}
