/*
 * Animates a UITexture by stepping its UV x offset through an 11-frame strip every _rotateSpeed
 * seconds. Timers and offsets sit in static arrays indexed by _index, so instances with the same
 * index share one animation state; the initial timers 0, -0.06 and -0.12 stagger the three slots.
 */
using UnityEngine;

public class csLoadingBird : MonoBehaviour
{
	#region member variable

	[SerializeField] private UITexture _tex;
	[SerializeField] private int _index = 0;
	[SerializeField] private float _rotateSpeed = 0.2f;
	private float _delay = 0.06f; 	// 시간차

	private static float[] _timer = new float[3] { 0f, -0.06f, -0.12f };
	private static float[] _x = new float[3];

	#endregion		// member variable

	#region control flow

	private void Awake()
	{
		if(_tex == null)
		{
			_tex = gameObject.GetComponent<UITexture>();
		}
		_tex.uvRect = new Rect(_x[_index], _tex.uvRect.y, _tex.uvRect.width, _tex.uvRect.height);
	}

	// Update 이벤트
	private void Update()
	{
		_timer[_index] += Time.deltaTime;

		if (_timer[_index] > _rotateSpeed)
		{
			_timer[_index] -= _rotateSpeed;

			_x[_index] += 1f / 11f;
			if (_x[_index] >= 1f)
			{
				_x[_index] = 0f;
			}
			_tex.uvRect = new Rect(_x[_index], _tex.uvRect.y, _tex.uvRect.width, _tex.uvRect.height);
		}
	}

	#endregion		// control flow
}
