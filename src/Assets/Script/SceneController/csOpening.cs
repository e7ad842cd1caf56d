/*
 * Right after Start, fades out and moves to the login scene without stacking, with new swap data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csOpening : csSceneBase
{
	protected override void Awake ()
	{
		base.Awake ();
	}

	protected override void Start ()
	{
		base.Start ();
		
		// Even with zero seconds, WaitForSeconds defers the move until after Start.
		StartCoroutine (MoveNextScene (0f));
	}

	protected override void Update ()
	{
		base.Update();
	}

	#region private

	
	IEnumerator MoveNextScene( float val )
	{
		yield return new WaitForSeconds( val );

		csMoveSceneAnimation.FadeOutLateAlpha( delegate( csMoveSceneAnimation anim ){
			GM.MoveSceneNoStack( csGameManager.SceneState.LOGIN, new csSceneSwapData() );	
		});
	}

	#endregion

} // class csOpening
