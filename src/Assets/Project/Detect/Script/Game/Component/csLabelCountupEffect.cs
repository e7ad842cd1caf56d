/*
 * Counts the sibling UILabel's number from one integer to another over kTIME seconds with an
 * iTween value tween; iTween finds the onupdate callback updateCount by name, so renaming that
 * method breaks the count.
 */
using UnityEngine;

// ラベルの数字を from から to へ数え上げる.
[RequireComponent(typeof(UILabel))]
public class csLabelCountupEffect : MonoBehaviour {
	private const float kTIME = 0.5f;

	public void Play(int from, int to) {
		Play(from, to, 0f, iTween.EaseType.linear, iTween.LoopType.none);
	}

	public void Play(int from, int to, float delay, iTween.EaseType easeType, iTween.LoopType loopType) {
		// Cancels a count already running on this object, so two tweens never write the label at
		// once.
		iTween.Stop(gameObject);
		updateCount(from);
		iTween.ValueTo(gameObject, iTween.Hash("from", (float)from, "to", (float)to, "time", kTIME, "delay", delay,
			"easetype", easeType, "looptype", loopType, "onupdate", "updateCount"));
	}

	private void updateCount(float value) {
		GetComponent<UILabel>().text = Mathf.RoundToInt(value).ToString();
	}
}
