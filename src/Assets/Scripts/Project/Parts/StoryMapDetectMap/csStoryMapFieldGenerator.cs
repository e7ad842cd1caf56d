/*
 * Draws a story map from an integer grid, where each cell above zero lies on a path. Straight runs
 * of such cells become line sprites, and cells valued 100 or 101 also get a large or small node.
 * Start builds the main and sub grids into their own line and point containers. GenerateField asks
 * GetLine for the longest vertical and horizontal run through each positive cell, and GetLine
 * zeroes the cells of each run in a copy of the grid kept per direction, so the run is not traced
 * again. A key made from the run's end points drops duplicates. Cells are 32 units apart, with x
 * to the right and y downward as negative local y.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryMapFieldGenerator : MonoBehaviour
{
	#region ENUM

	enum LineDirection
	{
		Vertical,
		Horizon
	}
	
	#endregion

	#region CONST

	private const bool DEBUG_HOLELOG = false;		// 地図の穴の座標情報をログに出力するか

	// ラインPrefabのパス
	private const string PATH_LINEPREFAB = "Prefabs/StoryMap/LinePrefab";

	// セルの横幅
	private const float CELL_W = 32f;
	// セルの縦幅
	private const float CELL_H = 32f;
	
	#endregion

	#region SERIALIZE_FIELD

	[SerializeField] private GameObject		_objMainStoryPanel;			// メインストーリーエリアの根元オブジェクト.
	[SerializeField] private GameObject		_objMainStoryLines;			// メインストーリー用の線オブジェクト群.
	[SerializeField] private GameObject		_objMainStoryPoints;		// メインストーリー用の結節点オブジェクト群.

	[SerializeField] private GameObject		_objSubStoryPanel;			// サブストーリーエリアの根元オブジェクト.
	[SerializeField] private GameObject		_objSubStoryLines;			// サブストーリー用の線オブジェクト群.
	[SerializeField] private GameObject		_objSubStoryPoints;			// サブストーリー用の結節点オブジェクト群.

	[SerializeField] private csStoryMapOrgData _mapData;

	#endregion

	#region UNTIY_EVENT

	private void Start()
	{
		GenerateField(_mapData._mainStoryData, _objMainStoryLines, _objMainStoryPoints);
		GenerateField(_mapData._subStoryData, _objSubStoryLines, _objSubStoryPoints);
	}

	#endregion

	#region METHOD

	/// <summary>
	/// int[,]をディープコピーする
	/// </summary>
	private int[,] CreateFilled(int[,] org)
	{
		// Dimension 0 is rows (y) and dimension 1 is columns (x), matching how the field is
		// indexed.
		int[,] copy = new int[org.GetLength(0), org.GetLength(1)];
		for (int y = 0; y < org.GetLength(0); y++)
		{
			for (int x = 0; x < org.GetLength(1); x++)
			{
				copy[y, x] = org[y, x];
			}
		}
		return copy;
	}

	private void GenerateField(int[,] field, GameObject objLines, GameObject objPoints)
	{
		Dictionary<string, Vector2[]> dirVertLines = new Dictionary<string, Vector2[]>();
		Dictionary<string, Vector2[]> dirHoriLines = new Dictionary<string, Vector2[]>();

		// ライン描画済みフラグ. この要素が0以下ならラインが描画済みとする.
		// 方向ごとに別配列で用意しておく.
		int[,] filledVertFlags = CreateFilled( field );
		int[,] filledHoriFlags = CreateFilled( field );

		// The scan goes column by column, so the first cell found of a horizontal run is its
		// leftmost.
		for(int x = 0; x < field.GetLength(1); ++x)
		{
			for(int y = 0; y < field.GetLength(0); ++y)
			{
				int element = field[y, x];
				if(0 < element)
				{
					for (int i = 0; i < 2; ++i)
					{
						LineDirection dir = (LineDirection)i;

						// 上とか下とか、横とか、縦に伸ばしたラインがすでに他から伸びてきていないかチェック
						bool isVertLine = dir == LineDirection.Vertical;
						int[,] filledFlags = isVertLine ? filledVertFlags : filledHoriFlags;
						// A direction is skipped once a run in that direction has covered this
						// cell.
						if (0 < filledFlags[y, x])
						{
							Vector2[] lines = GetLine(field, filledFlags, x, y, dir);

							if (lines != null)
							{
								var lineSetX1Y1X2Y2 = isVertLine ? dirVertLines : dirHoriLines;
								// The key holds both end points in cell units, so a run reached
								// twice is stored once.
								string lineSetKeyX1Y1X2Y2 = "x1:" + ((int)lines[0].x) + ",y1:" + ((int)lines[0].y) +
									",x2:" + ((int)lines[1].x) + ",y1:" + ((int)lines[1].y);
								if (lineSetX1Y1X2Y2.ContainsKey(lineSetKeyX1Y1X2Y2) == false)
								{
									lineSetX1Y1X2Y2.Add(lineSetKeyX1Y1X2Y2, lines);
								}
							}
						}
					}

					// Nodes are placed whether or not any line passes through the cell.
					switch (element)
					{
						case ( 100 ):
							// The cell at x 3, y 2 is placed at (96, -64).
							createPointInstance(objPoints, new Vector3(x * CELL_W, -y * CELL_H));
							break;

						case ( 101 ):
							createPointMiniInstance(objPoints, new Vector3(x * CELL_W, -y * CELL_H));
							break;
					}
				}
			}
		}

		foreach (string key in dirVertLines.Keys)
		{
			Vector2[] line = dirVertLines[key];
			createLineInstance(objLines, line[0], line[1]);
		}

		foreach (string key in dirHoriLines.Keys)
		{
			Vector2[] line = dirHoriLines[key];
			createLineInstance(objLines, line[0], line[1]);
		}
	}

	/// <summary>
	/// 指定方向へラインを伸ばす
	/// </summary>
	private Vector2[] GetLine(int[,] field, int[,] filledFlags, int x, int y, LineDirection dir)
	{
		Vector2[] ret = new Vector2[2];

		bool isVertLine = dir == LineDirection.Vertical;

		// i == 0 ... 負の方向 (左か上)
		// i == 1 ... 正の方向 (右か下)
		for (int i = 0; i < 2; ++i)
		{
			int stepX = 0;
			int stepY = 0;

			if (isVertLine)
			{
				// 縦方向
				stepY = (i % 2 == 0) ? (-1) : (1);
				stepX = 0;
			}
			else
			{
				// 横方向
				stepY = 0;
				stepX = (i % 2 == 0) ? (-1) : (1);
			}

			int newX = x;
			int newY = y;
			// The walk continues while the next cell is inside the grid and positive. For the row
			// 0,1,1,1,0 starting at x 1, the left end stays at 1 and the right end reaches 3.
			while (0 <= newX + stepX && newX + stepX < field.GetLength(1) &&
				0 <= newY + stepY && newY + stepY < field.GetLength(0) &&
				0 < field[newY + stepY, newX + stepX])
			{
				newX += stepX;
				newY += stepY;

				// 塗りつぶし済みフラグ
				filledFlags[newY, newX] = 0;
			}

			ret[i] = new Vector2(newX, newY);
		}

		// A cell with no positive neighbour in this direction gives null and is left unmarked.
		if ((int)ret[0].x == x && (int)ret[0].y == y &&
			(int)ret[1].x == x && (int)ret[1].y == y)
		{
			// 大きさ0のラインは無効とする
			return null;
		}

		// 塗りつぶし済みフラグ
		filledFlags[y, x] = 0;

		return ret;
	}
	
	/// <summary>
	/// ラインオブジェクト作成
	/// </summary>
	/// <param name="pos1">座標1</param>
	/// <param name="pos2">座標2</param>
	private GameObject createLineInstance(GameObject parent, Vector2 pos1, Vector2 pos2)
	{
		// Runs are only vertical or horizontal, so equal x means vertical.
		bool isVert = (int)pos1.x == (int)pos2.x;

		GameObject go = NGUITools.AddChild(parent, Resources.Load(PATH_LINEPREFAB) as GameObject);
		UIWidget sprite = go.GetComponent<UIWidget>();

		// 初期ポジションをセット
		go.transform.localPosition = new Vector3( pos1.x * CELL_W, -pos1.y * CELL_H );

		// 回転
		go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, (int)(isVert ? -90.0f : 0.0f));

		// 基準点を左端に設定
		sprite.pivot = UIWidget.Pivot.Left;

		// 線の長さをセット
		int diffXLen = Mathf.Abs( (int)(pos2.x - pos1.x) );
		int diffYLen = Mathf.Abs( (int)(pos2.y - pos1.y) );
		// The length is the cell span times 32 plus the sprite height, so with a left pivot it
		// extends past the far end. A two-cell run with height 10 gives 74.
		int lineLength = (int)(diffXLen < diffYLen ? diffYLen * CELL_H + sprite.height : diffXLen * CELL_W + sprite.height);
		sprite.SetDimensions(lineLength, sprite.height);

		return go;
	}

	/// <summary>
	/// 結節点オブジェクト作成.
	/// </summary>
	private static GameObject createPointInstance(GameObject parent, Vector3 pos)
	{
		const string prefabPath = "Prefabs/StoryMap/PointPrefab";

		GameObject ret = NGUITools.AddChild(parent, Resources.Load(prefabPath) as UnityEngine.GameObject);
		// The position passed in is already in local units, cell index times 32.
		ret.transform.localPosition = pos;

		return ret;
	}

	/// <summary>
	/// 小結節点オブジェクト作成.
	/// </summary>
	private static GameObject createPointMiniInstance(GameObject parent, Vector3 pos)
	{
		const string prefabPath = "Prefabs/StoryMap/PointMiniPrefab";

		GameObject ret = NGUITools.AddChild(parent, Resources.Load(prefabPath) as UnityEngine.GameObject);
		ret.transform.localPosition = pos;

		return ret;
	}

	#endregion
}
