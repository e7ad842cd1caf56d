/*
 * Keeps a count-up label in step with StatusInfo.KitaPoint, with negative values shown as 0. Start
 * animates from 0 to the current value, and each frame Update replays the animation from the
 * cached value whenever the points change.
 */
using UnityEngine;

public class csKitaPointLabelCount : MonoBehaviour {
	[SerializeField] private csLabelCountupEffect _countupEffect = null;

	private int _kitaPoint = 0;
	private csGameManager _gm;
	public csGameManager GM {
		get {
			if (_gm == null) { _gm = C.GM(); }
			return _gm;	
		}
	}
	
	public int KitaPoint {
		get { 
			int point = GM.GameInfo.StatusInfo.KitaPoint;
			if(point < 0){
				point = 0;
			}
			return point; 
		}
	}
	
	void Start() {
		_countupEffect.Play(_kitaPoint, KitaPoint, 0f, iTween.EaseType.linear, iTween.LoopType.none);
		_kitaPoint = KitaPoint;
	}
	
	void Update() {
		UpdateView();
	}
	
	private void UpdateView() {
		if (_kitaPoint != KitaPoint) {
			_countupEffect.Play(_kitaPoint, KitaPoint);
			_kitaPoint = KitaPoint;
		}
	}
}
