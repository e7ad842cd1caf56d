using UnityEngine;

/// <summary>
/// 地図のセル配置 (0:空き 1以上:線 100:結節点 101:小結節点).
/// </summary>
public class csStoryMapOrgData : MonoBehaviour
{
	// メインストーリーエリア: 四角の道と結節点3つ、小結節点1つ.
	public int[,] _mainStoryData = new int[,] {
		{ 100, 1, 1, 100 },
		{   1, 0, 0,   1 },
		{ 101, 1, 1, 100 },
	};
	// サブストーリーエリア: 一本道.
	public int[,] _subStoryData = new int[,] {
		{ 100, 1, 101 },
	};
}
