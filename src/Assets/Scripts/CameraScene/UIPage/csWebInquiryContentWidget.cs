/*
 * Grows the message area with its label above a 300-unit minimum: a 400-high label makes the
 * widget 400 high and lifts the label 50 above its start. When the label falls back to 300 or
 * less, both are restored and the scroll view resets once, because the height check stops this
 * from repeating every frame.
 */
using UnityEngine;

public class csWebInquiryContentWidget : MonoBehaviour {

	[SerializeField]
	private UIWidget _widget;
	[SerializeField]
	private UILabel _label;
	[SerializeField]
	private UIScrollView _scrollView;



	private float _originLabelY;

	void Awake() {
		_originLabelY = _label.transform.localPosition.y;
	}

	// Update is called once per frame
	void Update () {
		if(_label.height > 300) {
			_widget.height = _label.height;
			csAssistFunc.LocalTransformSetY(_label.transform, _originLabelY + (_label.height - 300) * .5f);
		} else {
			if(_widget.height != 300) {
				_widget.height = 300;
				csAssistFunc.LocalTransformSetY(_label.transform, _originLabelY);
				_scrollView.ResetPosition();
			}
		}
	}
}
