/*
 * Money-mode story data. It adds to the base an end-type enum and a property that maps the stored
 * two-letter end code onto it. Its setData and clearData pass through to the base, so all stored
 * state lives in csStoryDatas.
 */
using UnityEngine;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

/// <summary>
/// csStoryDatasMoney.cs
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
public class csStoryDatasMoney : csStoryDatas
{
    // 泥棒エンド条件テーブル
    private static Dictionary<string, int> _endConditionTable;

    /// <summary>
    /// 終了種別
    /// </summary>
    public enum EndType
    {
        /// <summary>
        /// None is the fallback for any code the property below does not recognise.
        /// </summary>
        None,           // 該当無し
        Dobon,          // DOBONエンド
        Another,        // 別キャラエンド
        Normal,         // ドロボーエンド
        Bad,            // バッドエンド
        GoodSub,        // サブキャラエンド
        GoodMain,       // メインキャラエンド
        GoodSpecial,    // スペシャルエンド
    }

    public csStoryDatasMoney()
    {
    }

    /// <summary>
    /// デストラクタ
    /// </summary>
    ~csStoryDatasMoney()
    {
    }
    
    /// <summary>
    /// 終了種別の取得
    /// </summary>
    public csStoryDatasMoney.EndType SceEndType
    {
        get
        {
            // Reads the raw _endType string stored by setData. For example, "GM" gives GoodMain
            // and "BB" gives Bad. Empty, null or any unlisted code matches no case, so the result
            // stays None; a switch on a null string throws nothing.
            csStoryDatasMoney.EndType ret = EndType.None;
            switch (this._endType)
            {
            case "DD": ret = EndType.Dobon; break;
            case "AR": ret = EndType.Another; break;
            case "NN": ret = EndType.Normal; break;
            case "BB": ret = EndType.Bad; break;
            case "GS": ret = EndType.GoodSub; break;
            case "GM": ret = EndType.GoodMain; break;
            case "GE": ret = EndType.GoodSpecial; break;
            }
            return ret;
        }
    }
    
 
    public void setData(string sceneMasterId,
                        string stageTitle,
                        string stageSubTitle,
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
        // Only the nine shared values reach the base; the last three arguments are accepted but
        // not stored by this class.
        base.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, stageEndFlag, sceneEndFlag, routeEndFlag, stageEndType, firstBadEndFlag);
        
    }
    
    /// <summary>
    /// クリアデータ処理
    /// </summary>
    public override void clearData()
    {

        // Adds nothing to the base reset, so after a clear SceEndType reads None because _endType
        // is empty.
        base.clearData();

    }
}
