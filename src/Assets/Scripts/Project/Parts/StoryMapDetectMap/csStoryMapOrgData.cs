using UnityEngine;

/// <summary>
/// 地図のセル配置 (0:空き 1以上:線 100:結節点 101:小結節点). 中身はストーリーマップの作業で入れる.
/// </summary>
public class csStoryMapOrgData : MonoBehaviour
{
	public int[,] _mainStoryData = new int[0, 0];	// メインストーリーエリア.
	public int[,] _subStoryData = new int[0, 0];	// サブストーリーエリア.
}
