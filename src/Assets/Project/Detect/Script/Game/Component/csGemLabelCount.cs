/*
 * Keeps a count-up label in step with the player's coin total, with negative totals shown as 0.
 * Start animates from 0 to the current value, and Update replays the animation from the last shown
 * value whenever the total changes.
 */
using UnityEngine;

public class csGemLabelCount : MonoBehaviour {
	[SerializeField] private csLabelCountupEffect _countupEffect = null;

	private int _gem = 0;
	private csGameManager _gm;
	public csGameManager GM {
		get {
			if (_gm == null) { _gm = C.GM(); }
			return _gm;	
		}
	}
	
	public int Gem {
		get { 
			int gem = GM.GameInfo.StatusInfo.Coin;
			if(gem < 0){
				gem = 0;
			}
			return gem; 
		}
	}
	
	void Start() {
		_countupEffect.Play(_gem, Gem, 0f, iTween.EaseType.linear, iTween.LoopType.none);
		_gem = Gem;
	}
	
	void Update() {
		UpdateView();
	}
	
	private void UpdateView() {
		if (_gem != Gem) {
			_countupEffect.Play(_gem, Gem);
			_gem = Gem;
		}
	}
}
