/*
 * Fades a set of glass sprites so that the sprite whose index equals the current state's ordinal
 * rises to full opacity while every other one fades out. All alphas start at zero, so nothing
 * shows until Update runs, and once the story row's doubt check returns anything but Failed, the
 * state moves from ON to ARART and never returns.
 */
using UnityEngine;

public class csStoryDoubtGlass : csStoryUserStatusPartsBase 
{
	private enum DoubtGlassState
	{
		ON,
		OFF,
		ARART
	}

	private DoubtGlassState _state = DoubtGlassState.ON;

	[SerializeField]
	private UISprite[] _spriteGlasses = null;

	[SerializeField]
	private float _fadeSpd = 5.0f;

	private float[] _alphaList = new float[3];

	// Use this for initialization
	void Start () 
	{
		UpdateView();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( _state == DoubtGlassState.ON )
		{
			if ( Parent.Story.Row.CheckDoubt() != csStory.DoubtResult.Failed )
			{
				_state = DoubtGlassState.ARART;
			}
		}
		for ( int i = 0; i < _alphaList.Length; i++ )
		{
			// The enum ordinal doubles as the sprite index: ON targets sprite 0 and ARART targets
			// sprite 2; at a speed of 5, a sprite goes from 0 to 1 in 0.2 seconds.
			_alphaList[i] += ( (int)_state == i ? _fadeSpd : -_fadeSpd ) * Time.deltaTime;
			if ( _alphaList[i] < 0.0f )
			{
				_alphaList[i] = 0.0f;
			}
			else if ( 1.0f < _alphaList[i] )
			{
				_alphaList[i] = 1.0f;
			}
		}
		UpdateView();
	}

	private void UpdateView()
	{
		for ( int i = 0; i < _spriteGlasses.Length; i++ )
		{
			float alpha = (i < _alphaList.Length ? _alphaList[i] : 0.0f );
			if ( _spriteGlasses[i].alpha != alpha )
			{
				_spriteGlasses[i].alpha = alpha;
			}
		}
	}
}
