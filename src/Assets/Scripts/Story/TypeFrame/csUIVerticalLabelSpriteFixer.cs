/*
 * Sizes the bubble sprite to the vertical label: setText strips speed codes, then colour codes,
 * and pads the label's printedSize, while setSpriteImg picks the sprite by frame type.
 */
using System.Text.RegularExpressions;
using UnityEngine;

// 吹き出しの画像を縦書きの文章の大きさに合わせる.
public class csUIVerticalLabelSpriteFixer : MonoBehaviour
{
	private const int kMARGIN = 40;

	[SerializeField] private UISprite _sprite;
	[SerializeField] private csUIVerticalLabel _label;

	public static string strSubSpeedCode(string text)
	{
		return Regex.Replace(text, @"@[f:][0-9]+@", string.Empty);
	}

	public static string strSubColorCode(string text)
	{
		return Regex.Replace(text, @"\[[0-9A-F]+\]|\[-\]", string.Empty);
	}

	public void setText(string text, int size)
	{
		_label.fontSize = size;
		_label.text = strSubColorCode(strSubSpeedCode(text));
		Vector2 printed = _label.printedSize;
		// Adds 40 on each axis, so a printed size of (120, 200) gives a 160 x 240 sprite.
		_sprite.SetDimensions((int)printed.x + kMARGIN, (int)printed.y + kMARGIN);
	}

	// 吹き出しの画像は枠の種類の名前 (img_frame_normal, img_frame_mind1 ...). ラベルだけの枠は画像を出さない.
	public void setSpriteImg(csStory.RowData row)
	{
		_sprite.spriteName = "img_frame_" + row.FrameType.ToString().ToLower();
		// The name is still set for the label-only types; only the sprite is disabled.
		_sprite.enabled = row.FrameType != csStory.FrameType.ONLYLABEL && row.FrameType != csStory.FrameType.H_ONLYLABEL && row.FrameType != csStory.FrameType.H_ONLYLABEL_CENTER;
	}
}
