/*
 * Copies _fillAmount into the attached UISprite every frame, including in edit mode. Start first
 * seeds _fillAmount from the sprite's current fill.
 */
using UnityEngine;

[ExecuteInEditMode]
public class csSpriteUpdater : MonoBehaviour {
	[SerializeField] private UISprite _sprite;
	[SerializeField] private float _fillAmount = 1f;
	
	void Start() {
		_sprite = gameObject.GetComponent<UISprite>();
		if (_sprite != null) {
			_fillAmount = _sprite.fillAmount;
		}
	}
	
	void Update() {
		if (_sprite != null) {
			_sprite.fillAmount = _fillAmount;
		}
	}
}
