/*
 * Fades a background texture in while the linked label has text and out when the label is empty.
 * Alpha moves 1 per second between 0 and 0.3, so a full fade takes 0.3 s, and nothing happens
 * until both the texture and the label exist.
 */
using UnityEngine;

public class csLoadingLabelBG : MonoBehaviour
{
	#region member variable

	[SerializeField] private UILabel _label;

	private const float kMax = 0.3f;
	private const float kAlphaSpeed = 1f;
	private UITexture _tex;

	#endregion		// member variable

	#region control flow

	// Awake 이벤트
	private void Awake()
	{
		_tex = gameObject.GetComponent<UITexture>();
	}

	// Update 이벤트
	private void Update()
	{
		if (object.ReferenceEquals(_tex, null) || object.ReferenceEquals(_label, null))
		{
			return;
		}

		if (!string.IsNullOrEmpty(_label.text))
		{
			if (_tex.alpha < kMax)
			{
				_tex.alpha += Time.deltaTime * kAlphaSpeed;
				if (_tex.alpha > kMax)
				{
					_tex.alpha = kMax;
				}
			}
		}
		else
		{
			if (_tex.alpha > 0f)
			{
				_tex.alpha -= Time.deltaTime * kAlphaSpeed;
				if (_tex.alpha < 0f)
				{
					_tex.alpha = 0f;
				}
			}
		}
	}

	#endregion		// control flow
}
