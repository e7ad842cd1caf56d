/*
 * Shows HP as a row of sprites. Whenever StatusInfo.HP changes, the first HP sprites get the
 * filled-circle name and the rest get the empty one. Start seeds -99 so that the first check
 * always redraws.
 */
using UnityEngine;

public class csStoryHpSprites : MonoBehaviour {
	[SerializeField] private UISprite[] _spritesHp = null;

	private int _hp = 0;
	private csGameManager _gm;
	public csGameManager GM {
		get {
			if (_gm == null) { _gm = C.GM(); }
			return _gm;	
		}
	}

	protected void Start() {
		_hp = -99;
		UpdateView();
	}
	
	void Update() {
		UpdateView();
	}

	private void UpdateView() {
		if (_hp != GM.GameInfo.StatusInfo.HP) {
			_hp = GM.GameInfo.StatusInfo.HP;
			for (int index = 0; index < _spritesHp.Length; ++index) {
				_spritesHp[index].spriteName = index < _hp ? "img_header_tkcircle1" : "img_header_tkcircle2";
			}
		}
	}
}
