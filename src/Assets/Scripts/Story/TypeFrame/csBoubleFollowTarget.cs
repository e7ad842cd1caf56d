/*
 * Places the speech bubble either at a fixed spot or, once follow has stored a target, on that
 * target every LateUpdate plus an offset in local coordinates. setForHeroine and
 * setForFramePosition clear the target, so following stops until the next follow.
 */
using UnityEngine;

// 吹き出しの位置. 話し手(target)がいればその位置に付いて行く.
// isFlip のとき, 画面の右側にいる話し手には吹き出しを左へ出す.
public class csBoubleFollowTarget : MonoBehaviour
{
	private GameObject _target;
	private Vector2 _offset;
	private Vector2 _targetOffset;
	private bool _isFlip;

	public Vector2 Offset { set { _offset = value; } }

	public void setForHeroine(Vector2 offset, Vector3 playerPos, bool isFlip)
	{
		_target = null;
		transform.position = playerPos;
		transform.localPosition += new Vector3(offset.x, offset.y, 0f);
	}

	public void setForOnTarget(GameObject target, bool isFlip)
	{
		// Uses the offset last given through Offset, so that must be set first.
		follow(target, _offset, isFlip);
	}

	public void setForOnTargetAndPosition(GameObject target, Vector2 position, bool isFlip)
	{
		setForFramePosition(position, isFlip);
	}

	public void setForOnTargetAndRelativePosition(GameObject target, Vector2 position, float eyeY, bool isFlip)
	{
		// The y offset is raised by eyeY.
		follow(target, new Vector2(position.x, position.y + eyeY), isFlip);
	}

	public void setForFramePosition(Vector2 position, bool isFlip)
	{
		_target = null;
		transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
	}

	private void follow(GameObject target, Vector2 offset, bool isFlip)
	{
		_target = target;
		_targetOffset = offset;
		_isFlip = isFlip;
		// Runs once right away, so the bubble is placed in this same frame.
		LateUpdate();
	}

	void LateUpdate()
	{
		if (_target == null)
		{
			return;
		}
		Vector3 pos = _target.transform.position;
		transform.position = pos;
		// Mirroring needs both isFlip and a target at world x above zero: offset (80, 30) at x 2
		// becomes (-80, 30).
		float x = (_isFlip && pos.x > 0f) ? -_targetOffset.x : _targetOffset.x;
		transform.localPosition += new Vector3(x, _targetOffset.y, 0f);
	}
}
