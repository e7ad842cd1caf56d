/*
 * Shows the _objCommingSoon overlay only while the button is pressed or hovered. The overlay is
 * hidden at start and whenever the button is disabled.
 */
using UnityEngine;

public class csButtonCommingSoon : MonoBehaviour
{
	public GameObject _objCommingSoon;
	
	bool mStarted = false;
	bool mHighlighted = false;
	
	void Start () { if (!mStarted) { mStarted = true; _objCommingSoon.SetActive(false); } }
	
	void OnEnable () { if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject)); }
	
	void OnDisable ()
	{
		if(mStarted && _objCommingSoon != null) {
			_objCommingSoon.SetActive(false);
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			// If an input event comes before Start, Start runs here first so the overlay is hidden
			// only once.
			if (!mStarted) Start();

			if(_objCommingSoon != null) {
				_objCommingSoon.SetActive(isPressed);
			}
		}
	}
	
	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if (!mStarted) Start();

			_objCommingSoon.SetActive(isOver);
			mHighlighted = isOver;

		}
	}
}
