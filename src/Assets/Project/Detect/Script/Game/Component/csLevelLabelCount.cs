/*
 * Drives a count-up label from StatusInfo.Level, clamped at 0. Start plays a linear animation from
 * 0, and each frame Update restarts it from the cached value whenever the level differs, then
 * caches the new level.
 */
using UnityEngine;

public class csLevelLabelCount : MonoBehaviour {
	[SerializeField] private csLabelCountupEffect _countupEffect = null;

	private int _level = 0;
	private csGameManager _gm;
	public csGameManager GM {
		get {
			if (_gm == null) { _gm = C.GM(); }
			return _gm;	
		}
	}
	
	public int UserLevel {
		get { 
			int value = GM.GameInfo.StatusInfo.Level;
			if(value < 0){
				value = 0;
			}
			return value; 
		}
	}
	
	void Start() {
		_countupEffect.Play(_level, UserLevel, 0f, iTween.EaseType.linear, iTween.LoopType.none);
		_level = UserLevel;
	}
	
	void Update() {
		UpdateView();
	}
	
	private void UpdateView() {
		if (_level != UserLevel) {
			_countupEffect.Play(_level, UserLevel);
			_level = UserLevel;
		}
	}
}
