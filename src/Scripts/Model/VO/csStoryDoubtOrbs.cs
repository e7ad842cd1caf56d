/*
 * Shows a row of orb sprites, giving the first DoubtOrbCnt of them the "on" sprite name and the
 * rest the "off" name, and reports orb positions for effects placed over them. Setting DoubtOrbCnt
 * does not redraw; CommitView must be called afterwards.
 */
using UnityEngine;

public class csStoryDoubtOrbs : csStoryUserStatusPartsBase
{
	[SerializeField]
	private UISprite[] _doubtOrbs	= null;

	private int _doubtOrbCnt = 0;
	public int DoubtOrbCnt{	get{ return _doubtOrbCnt; } set{	 _doubtOrbCnt = value; }	}

	[SerializeField]
	private string _doubtOrbOn = "doubt_icon_on";
	[SerializeField]
	private string _doubtOrbOff	= "doubt_icon_off";

	// Use this for initialization
	void Start()
	{
		CommitView();
	}

	public void CommitView()
	{
		for ( int i=0; i<_doubtOrbs.Length; i++ )
		{
			UISprite sp = _doubtOrbs[i];
			sp.spriteName = (i < _doubtOrbCnt ) ? _doubtOrbOn : _doubtOrbOff;
		}
	}

	public Vector2 GetOrbCenter( int idx )
	{
		// The index is clamped at both ends. With 3 orbs, -1 gives orb 0 and 5 gives orb 2, so
		// this needs at least one orb.
		if ( idx < 0 )
			idx = 0;

		if ( idx < _doubtOrbs.Length )
			return new Vector2( _doubtOrbs[idx].gameObject.transform.localPosition.x, _doubtOrbs[idx].gameObject.transform.localPosition.y );
		return new Vector2( _doubtOrbs[_doubtOrbs.Length-1].gameObject.transform.localPosition.x, _doubtOrbs[_doubtOrbs.Length-1].gameObject.transform.localPosition.y );
	}
	
	public Vector2 GetCurrentOrbCenter()
	{
		// With N orbs lit, this points at orb N, the first unlit one, or at the last orb once all
		// are lit.
		return GetOrbCenter( this._doubtOrbCnt );
	}
}
