//	t_sce_stage のマネーステージ1行
public class MoneyStageData
{
	/// <summary>
	/// Takes one money-stage row of t_sce_stage, but the body stores nothing.
	/// </summary>
	public MoneyStageData(string sceStageId, string stageTitle, string stageSubTitle, string thumbnail, string can)
	{
	}
}
