//	t_sce_route のマネーシーズン1行
public class MoneySeasonData
{
	private int _sceSeasonNum;

	/// <summary>
	/// The only settable member; the constructor leaves it false.
	/// </summary>
	public bool IsFocus { get; set; }
	public int SceSeasonNum { get { return _sceSeasonNum; } }

	/// <summary>
	/// The id is converted with csAssistFunc.ToInt, so "3" gives SceSeasonNum 3.
	/// </summary>
	public MoneySeasonData(string sceSeasonId, string routeTitle, string subTitle, string thumbnail)
	{
		_sceSeasonNum = csAssistFunc.ToInt(sceSeasonId);
	}
}
