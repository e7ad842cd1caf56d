/*
 * setDOF tweens the picture camera's blurPower with iTween, whose onupdate and oncomplete call
 * updateBlur and completeBlur by name; IsAnimationNow stays true in between.
 */
using System.Collections.Generic;
using UnityEngine;

// ストーリーの被写界深度(ぼかし). csStoryDraw.BlurMgr.
// 行の dof が t_blurworks のキーなら, その from から to * blur_rate へ duration 秒かけて絵のぼかしを変える.
public class csStoryBlurManager : MonoBehaviour {
	[SerializeField] private SelectiveBlurEffect _blurEffect = null;	// 絵のカメラ
	[SerializeField] private SelectiveBlurEffect _fontBlurEffect = null;	// 吹き出しのカメラ

	private bool _isAnimationNow = false;
	public bool IsAnimationNow { get { return _isAnimationNow; } }

	public void setDOF(string dof) {
		Dictionary<string, string> dic = null;
		if (string.IsNullOrEmpty(dof) || !C.GM().StrMgr.BlurWorks.Dic.TryGetValue(dof, out dic)) {
			// Empty or unknown keys change nothing, the flag included.
			return;
		}
		_isAnimationNow = true;
		// Example: from 0, to 2 and blur_rate 0.5 tween the value from 0 to 1 over duration
		// seconds, after delay.
		iTween.ValueTo(gameObject, iTween.Hash("from", csAssistFunc.ToFloat(dic["from"]), "to", csAssistFunc.ToFloat(dic["to"]) * csAssistFunc.ToFloat(dic["blur_rate"]),
			"time", csAssistFunc.ToFloat(dic["duration"]), "delay", csAssistFunc.ToFloat(dic["delay"]), "easetype", dic["ease_type"], "onupdate", "updateBlur", "oncomplete", "completeBlur"));
	}

	// 吹き出しはぼかさない.
	public void setDOFFontOn() {
		_fontBlurEffect.blurPower = 0f;
	}

	private void updateBlur(float val) {
		_blurEffect.blurPower = val;
	}

	private void completeBlur() {
		_isAnimationNow = false;
	}
}
