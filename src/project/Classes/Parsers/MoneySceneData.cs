//	t_sce_master のマネーシーン1行
public class MoneySceneData
{
	/// <summary>
	/// Takes one money-scene row of t_sce_master, with consumedHp and period already ints, but the
	/// body stores none of the values.
	/// </summary>
	public MoneySceneData(string sceMasterId, string routeTitle, string stageTitle, string sceneTitle, string sceneSubTitle, string sceneEdFlag,
	                      string stageEdFlag, string routeEdFlag, string sceType, string can, string akashicEd, string thumbnail,
	                      int consumedHp, string quest, string reward, int period)
	{
	}
}
