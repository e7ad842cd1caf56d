/*
 * Thief-mode story data. DoubtData holds one question-mark entry, built from a dictionary or from
 * four strings, with its points parsed on read. SioriDataKaitou extends the bookmark with three
 * doubt strings. csStoryDatasKaitou adds a doubt-effect flag, a success count and a maximum count
 * to the base story data. Its setData forwards the shared fields to the base and stores the three
 * extra values, and its clearData resets them after the base reset.
 */
using UnityEngine;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

public class SceneDataKaitou : SceneData
{
}

public class SelectDataKaitou : SelectData
{
}

public class SelectedDataKaitou : SelectedData
{
}

/// <summary>
/// 疑問符
/// </summary>
public class DoubtData
{
    /// <summary>
    /// 疑問符LocalId
    /// </summary>
    private string _doubtLocalId;
    /// <summary>
    /// 疑問符FaceId
    /// </summary>
    private string _doubtFaceId;
    /// <summary>
    /// 疑問符PT
    /// </summary>
    private string _kitaPt;
    /// <summary>
    /// ヒント内容
    /// </summary>
    private string _doubtHint;

    /// <summary>
    /// 疑問符LocalId
    /// </summary>
    public string DoubtLocalId { get{ return _doubtLocalId; } }
    /// <summary>
    /// 疑問符FaceId
    /// </summary>
    public string DoubtFaceId { get{ return _doubtFaceId; } }
    /// <summary>
    /// 疑問符PT
    /// </summary>
    public int KitaPt { get{ return csAssistFunc.ToInt(_kitaPt); } }
    /// <summary>
    /// ヒント内容
    /// </summary>
    public string DoubtHint { get{ return _doubtHint; } }
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="dic">データが登録されているDictionary</param>
    public void Init(Dictionary<string, string> dic)
    {
        // A null dictionary returns early and leaves every field as it was. A dictionary missing
        // any of the four keys throws KeyNotFoundException from the indexer.
        if(dic == null)
        {
            return ;
        }
        Init(dic["doubt_local_id"], dic["doubt_face_id"], dic["kita_pt"], dic["doubt_hint"]);
    }
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="localId">ローカルデータID</param>
    /// <param name="faceId">顔写真ID</param>
    /// <param name="kitaPt">疑問符使用料</param>
    /// <param name="hint">ヒントデータ</param>
    public void Init(string localId, string faceId, string kitaPt, string hint)
    {
        // string.Copy throws ArgumentNullException on a null argument, so every value passed in
        // must be non-null.
        _doubtLocalId = string.Copy(localId);
        _doubtFaceId = string.Copy(faceId);
        _kitaPt = string.Copy(kitaPt);
        _doubtHint = string.Copy(hint);
    }
}


public class SioriDataKaitou : SioriData
{
    /// <summary>
    /// しおり疑問符回数
    /// </summary>
    public string sioriDoubtCnt = string.Empty;

    /// <summary>
    /// しおり疑問符情報
    /// </summary>
    public string sioriDoubtInfo = string.Empty;

    /// <summary>
    /// しおり疑問符試行情報
    /// </summary>
    public string sioriDoubtTry = string.Empty;

    /// <summary>
    /// The base bookmark fields are reset first, then the three doubt strings return to empty.
    /// </summary>
    public override void clearData()
    {
        base.clearData();

        sioriDoubtCnt = string.Empty;
        sioriDoubtInfo = string.Empty;
        sioriDoubtTry = string.Empty;
    }

    public void setSioriData(string sioriIdx, string sioriSelectedInfo, string sioriSelectedLinks, string sioriDoubtCnt, string sioriDoubtInfo, string sioriDoubtTry )
    {
        // The three shared bookmark values go to the base; the three doubt strings are stored here
        // as given.
        base.setSioriData(sioriIdx, sioriSelectedInfo, sioriSelectedLinks);

        this.sioriDoubtCnt = sioriDoubtCnt;
        this.sioriDoubtInfo = sioriDoubtInfo;
        this.sioriDoubtTry = sioriDoubtTry;
    }
}

/// <summary>
/// csStoryDatasKaitou.cs
/// ストーリー遷移を各メソッドで確認事項を処理し、各データクラスに配布する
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
public class csStoryDatasKaitou : csStoryDatas
{
    /// <summary>
    /// 疑問符演出の有無
    /// </summary>
    private bool _doubtsFlag = false;

    /// <summary>
    /// Starts at 0 and changes only through setData; clearData puts it back to 0.
    /// </summary>
    private int _doubtSuccesssCount = 0;

    /// <summary>
    /// 推理の最大回数
    /// </summary>
    private int _doubtMaxCount = int.MaxValue;

    public csStoryDatasKaitou()
    {
    }

    /// <summary>
    /// デストラクタ
    /// </summary>
    ~csStoryDatasKaitou()
    {
    }

    /// <summary>
    /// 疑問符演出の有無
    /// ※怪盗モードで正答を当てた場合のみ
    /// </summary>
    public bool DoubtsFlag { get { return _doubtsFlag; } }  // getter

    /// <summary>
    /// 正答数
    /// 推理モードをクリアした回数
    /// </summary>
    public int DoubtSuccesssCount { get { return _doubtSuccesssCount; } }  // getter

    /// <summary>
    /// 推理の最大回数
    /// </summary>
    public int DoubtMaxCount { get { return _doubtMaxCount; } }  // getter

    public void setData(string sceneMasterId,
                        string stageTitle,
                        string sceneSubTitle,
                        bool stageEndFlag,
                        bool sceneEndFlag,
                        bool routeEndFlag,
                        string stageEndType,
                        bool firstBadEndFlag,
                        int doubtSuccesssCount,
                        int doubtMaxCount,
                        bool doubtsFlag)
    {
        // There is no stage subtitle parameter, so sceneSubTitle is passed for both subtitle slots
        // and StageSubTitle equals SceneSubTitle for this type.
        base.setData(sceneMasterId, stageTitle, sceneSubTitle, sceneSubTitle, stageEndFlag, sceneEndFlag, routeEndFlag, stageEndType, firstBadEndFlag);

        _doubtSuccesssCount = doubtSuccesssCount;
        _doubtMaxCount = doubtMaxCount;
        _doubtsFlag = doubtsFlag;
    }

    /// <summary>
    /// クリアデータ処理
    /// </summary>
    public override void clearData()
    {

        base.clearData();

        _doubtsFlag = false;
        _doubtSuccesssCount = 0;
        // The maximum returns to int.MaxValue, the same value a new instance starts with, rather
        // than to 0.
        _doubtMaxCount = int.MaxValue;
    }
}

public class RowKaitouData : csStory.RowData
{
}
