/// <summary>
/// チュートリアル
/// </summary>
public class csTutorialMasterInfo : csRedmineInfo
{
    /// <summary>
    /// The event that starts a tutorial. csTutorialManager loops over the values from 0 up to Max
    /// when it groups tutorials by type, so entries typed None (-1) are never grouped.
    /// </summary>
    public enum StartType
    {
		None = -1,
        FirstMove,                          // 初回起動
        MyPageBefore,                       // マイページ_第1章クリア前
		MyPageFirst,                        // マイページ_第1章クリア後
		MyPageAfter,                        // マイページ_第1章クリア直後
		Stage,                              // ステージ画面に戻ってきたとき
		MemoriaUnlock,                      // メモリア解放時
		LimitOver,                          // スタミナ上限になったとき
		UnitLevelMax,                       // キャラレベル上限になったとき
		UnitEvolutionAfter,                 // キャラ進化後
		FinishMission,                      // ミッション達成時
        FinishTutorial,                     // チュートリアル終了後
        MyPageAfterChapter,                 // マイページ_第1章クリア直後
		Unit,								// キャラ一覧
		Item,								// アイテム一覧
		Network,								// 通信完了時
		Popup,								// ポップアップ表示時
		Doubt,								// 疑い時
		ScenarioActionId,					// シナリオのアクションID
		ScenarioPage,						// シナリオのページ
		HPZero,								// HPがなくなったとき
		ScenarioEnd,						// シナリオ終了時
		ReinvestigationZero,				// 再調査回数がなくなったとき
		/// <summary>
		/// Count of the real types; a new type must be placed before it to be grouped.
		/// </summary>
		Max,
    }

	/// <summary>
	/// Continue makes csTutorialManager run its callback as the tutorial starts. First runs it only
	/// after the server accepts the clear action.
	/// </summary>
	public enum FlowType
    {
        None = -1,
        First,
        Continue,
    }

    public const string NONE_SCENE = "none";

    public string TutorialMasterId { get; set; }

    /// <summary>
    /// For Scene and TypeDetail, an empty value matches any scene or detail when a tutorial is
    /// checked.
    /// </summary>
    public string Scene { get; set; }

    public StartType StartTutorialType { get; set; }

    public string TypeDetail { get; set; }

    public FlowType Flow { get; set; }
}
