//	t_sce_stage の探偵ステージ1行
public class DetectStageData
{
	/// <summary>
	/// Set only by the constructor, so an instance's sort order is fixed once built.
	/// </summary>
	private int _sort;

	public int Sort { get { return _sort; } }

	public DetectStageData(string sceStageId, string stageTitle, string stageSubTitle, string fileNo, string thumbnail, string contents,
	                       string contentsLock, string condition01, string condition02, int difficul, int owner, int body,
	                       int consumedHp, int sort, string pageGroup, string progressGroup, string coinID)
	{
		_sort = sort;
	}
}
