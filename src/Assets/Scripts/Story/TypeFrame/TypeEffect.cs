/*
 * Typewriter effect: SetText clears the label and starts the effect, Update reveals characters at
 * charsPerSecond with colour, style and speed codes appearing in one step, and Stop shows the
 * whole text and raises evSetAnimationFrame then evFinishTypeEffect, once per text.
 */
using System.Text.RegularExpressions;
using UnityEngine;

// ラベルの文字を一文字ずつ表示する(タイプライター). 色などのコードは一度に出す.
[RequireComponent(typeof(UILabel))]
public class TypeEffect : MonoBehaviour
{
	public delegate void FinishTypeEffect();
	public delegate void SetAnimationFrame(int uImgNo);

	private static readonly Regex kCode = new Regex(@"\G(\[(-|[0-9A-Fa-f]{6}([0-9A-Fa-f]{2})?|/?[bius])\]|@[f:][0-9]+@)");

	public FinishTypeEffect evFinishTypeEffect;
	public SetAnimationFrame evSetAnimationFrame;

	public int charsPerSecond = 20;
	public bool boolDon = true;
	public string mText;

	private UILabel _label;
	private int _uImgNo;
	private int _offset;
	private float _nextChar;

	public void SetText(string text, int uImgNo)
	{
		_label = GetComponent<UILabel>();
		mText = text;
		_uImgNo = uImgNo;
		_offset = 0;
		_nextChar = 0f;
		// Empty text starts out finished, so Stop returns early and no events fire for it.
		boolDon = string.IsNullOrEmpty(text);
		_label.text = string.Empty;
	}

	// 途中でも全文を表示して終える.
	public void Stop()
	{
		if (boolDon)
		{
			return;
		}
		boolDon = true;
		_label.text = mText;
		if (evSetAnimationFrame != null)
		{
			evSetAnimationFrame(_uImgNo);
		}
		if (evFinishTypeEffect != null)
		{
			evFinishTypeEffect();
		}
	}

	void Update()
	{
		if (boolDon)
		{
			return;
		}
		// The fraction carries across frames: at 20 per second and 0.016 s frames, a character
		// appears about every fourth frame.
		_nextChar += Time.deltaTime * charsPerSecond;
		while (_nextChar >= 1f && _offset < mText.Length)
		{
			_nextChar -= 1f;
			// Codes before and after each character are taken along with it: "[ff0000]AB[-]" goes
			// to offset 9 ("[ff0000]A"), then to 13, the full length, which calls Stop.
			_offset = skipCodes(skipCodes(_offset) + 1);
		}
		if (_offset >= mText.Length)
		{
			Stop();
		}
		else
		{
			_label.text = mText.Substring(0, _offset);
		}
	}

	private int skipCodes(int i)
	{
		Match m;
		while (i < mText.Length && (m = kCode.Match(mText, i)).Success)
		{
			i += m.Length;
		}
		return i;
	}
}
