/*
 * A vertical text label whose printedSize estimates the area its text takes, with one fontSize
 * cell per character.
 */
using UnityEngine;

// 縦書きのラベル. 改行ごとに列が変わり, 高さに入らない文字は次の列へ送る.
public class csUIVerticalLabel : UILabel
{
	public float _offsetDrawPosX;

	public Vector2 printedSize
	{
		get
		{
			// Example: height 200 and fontSize 40 give 5 per column; "abcdefg\nab" needs 2+1
			// columns and 5 rows, so the size is (120, 200).
			int perColumn = Mathf.Max(1, height / fontSize);
			int columns = 0;
			int rows = 0;
			foreach (string line in csUIVerticalLabelSpriteFixer.strSubColorCode(text).Split('\n'))
			{
				columns += Mathf.Max(1, Mathf.CeilToInt((float)line.Length / perColumn));
				rows = Mathf.Max(rows, Mathf.Min(line.Length, perColumn));
			}
			return new Vector2(columns * fontSize, rows * fontSize);
		}
	}
}
