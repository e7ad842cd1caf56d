/*
 * Rotates the object around Z in whole _interval-degree steps, giving a ticking spinner. _deg is a
 * static 0–1 turn fraction that every instance advances each frame. For example, 100° with an
 * interval of 45 snaps to 90°.
 */
using UnityEngine;

public class csLoadingCircle : MonoBehaviour
{
	#region member variable

	[SerializeField] private UISprite _sprite;

	[SerializeField] private float _rotateSpeed = 1f;
	[SerializeField] private int _interval = 45;

	private static float _deg = 0f;

	#endregion		// member variable

	#region control flow

	// Update 이벤트
	private void Update()
	{
		Quaternion q = gameObject.transform.localRotation;

		_deg += _rotateSpeed * Time.deltaTime;

		if (1f < _deg)
		{
			_deg += -1f;
		}

		float rotate = 360f * _deg;

		if (0 < _interval)
		{
			rotate = ((int)rotate / _interval) * _interval;
		}

		gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, rotate);
	}

	#endregion		// control flow
}
