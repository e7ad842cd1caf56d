/*
 * Runs one card in the reinvestigation carousel. setData stores the record, and then Start finds
 * the parent scroll view, shows the played mark for read records and loads the thumbnail. Each
 * frame the card dims when it is away from the centre and brightens when it is centred. Taps are
 * forwarded through evTouchItem only while the card is centred.
 */
using UnityEngine;

public class csStoryResultDetectReinvestigationItem : MonoBehaviour {
	private UIScrollView _scrollView = null;
	private Transform _scrollParent = null;
	[SerializeField]
	private UITexture	_texCard		= null;
	[SerializeField]
	private UISprite		_spritePlayed	= null;
	private ReinvestigationData	_reinvestigationData = null;

	private bool _isCenter = true;

	void Start() {
		UIScrollView scroll = NGUITools.FindInParents<UIScrollView>(this.transform);
		_scrollView = scroll;
		_scrollParent = _scrollView.transform.parent;
		
		if(_reinvestigationData != null) {
			_spritePlayed.gameObject.SetActive(_reinvestigationData.IsRead);
			_texCard.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _reinvestigationData.Thumbnail);
		}
	}

	void Update() {
		float distance = _scrollParent.position.x - this.transform.position.x;
		if(distance < 0) distance *= -1;

		// A card counts as centred within 1 world unit horizontally of the scroll view's parent.
		// When it crosses that edge, the grey level tweens from its current red value to 0.5 or to
		// 1 over 0.15 s, and _isCenter makes this happen once per crossing.
		if(1f < distance) {
			if(_isCenter) {
				iTween.Stop(this.gameObject);
				iTweenManager.PlayWithHashTable(_texCard.color.r, 0.5f, 0.15f, 0f, "evUpdateAlpha", "linear", this.gameObject);
				_isCenter = false;
			}
		}
		else {
			if(!_isCenter) {
				iTween.Stop(this.gameObject);
				iTweenManager.PlayWithHashTable(_texCard.color.r, 1f, 0.15f, 0f, "evUpdateAlpha", "linear", this.gameObject);
				_isCenter = true;
			}
		}
	}

	private void evUpdateAlpha(float val) {
		_texCard.color = new Color(val, val, val);
	}

	public void setData(ReinvestigationData data) {
		_reinvestigationData = data;
	}

	public delegate void TouchItem(ReinvestigationData data);
	public event TouchItem evTouchItem;

	public void OnTouchItem() {
		if(!_isCenter) return;
		if(evTouchItem != null) evTouchItem(_reinvestigationData);
	}
}
