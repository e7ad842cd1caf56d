/*
 * Top page base class. In sample story test mode, Start sends the player straight to story loading
 * with index 0. Otherwise the tap prompt starts the notice, and the notice's finish event calls
 * MoveToStory, which is empty here and virtual. Fade-in and fade-out of the prompt run iTween
 * value tweens that scale and fade the panel between the floor and ceiling fields.
 */
using UnityEngine;



public class csTopProjectTopPage : csFullSCComponentBase
{
	[SerializeField]
	protected csNoticeController _noticeController = null;
	[SerializeField]
	protected UIButton _buttonTapToStart = null;
	[SerializeField]
	protected UIPanel _panelTapToStart = null;

	public float fadeinTapToStartScaleFloor = 1f;
	public float fadeinTapToStartScaleCeiling = 1.4f;

	public float fadeoutTapToStartScaleFloor = 1f;
	public float fadeoutTapToStartScaleCeiling = 1.4f;


	protected override void Start()
	{
		base.Start ();

		if( C.IsSampleStoryTestMode )
		{
			GM.bCheckResourceMode = false;
			
			int storyIdx = 0;
			GM.GameInfo._debugLastPlayIdx = storyIdx.ToString();
			// Passes TOPPAGE as the previous scene and story index "0" as a string.
			csLoadStorySwapData swapData = new csLoadStorySwapData( csGameManager.SceneState.TOPPAGE, 6, 0, storyIdx.ToString() );
			GM.MoveScene( csGameManager.SceneState.LOAD_STORY, swapData );
		}
		else
		{
			if( _noticeController != null )
			{
				_noticeController.evFinishedNotice += MoveToStory;
			}
		}
	}


	protected virtual void MoveToStory(){}


	public virtual void HideTapToStart()
	{
		if( _buttonTapToStart != null )	_buttonTapToStart.enabled = false;
		if( _panelTapToStart != null ) _panelTapToStart.alpha = 0f;
	}

	public virtual void ShowTapToStart()
	{
		if( _buttonTapToStart != null )	_buttonTapToStart.enabled = true;

		animFadeinTapToStart();
	}

	public void OnTapToStart()
	{
		// Taps are ignored while a scene transition animation is current.
		if( csMoveSceneAnimation.current != null ) return;
		
		_buttonTapToStart.enabled = false;
		animFadeoutTapToStart();

		// The notice's finish event was hooked to MoveToStory in Start.
		_noticeController.StartNotice();
	}

	
	public virtual void animFadeinTapToStart()
	{
		if( _panelTapToStart != null )
		{
			float time = 0.4f;
			float delay =  0f;
			// Tweens from 1 to 0 over 0.4 seconds into evUpdateFadein; evEnd is the empty end
			// callback.
			iTweenManager.PlayWithHashTable( 1f, 0f, time, delay, "evUpdateFadein", iTween.EaseType.easeOutCubic.ToString(), iTween.LoopType.none, this.gameObject, "evEnd", this.gameObject );
		}
	}


	public virtual void animFadeoutTapToStart()
	{
		if( _panelTapToStart != null )
		{
			float time = 0.4f;
			float delay =  0f;
			// Tweens from 0 to 1, so the prompt grows and fades away.
			iTweenManager.PlayWithHashTable( 0f, 1f, time, delay, "evUpdateFadeout", iTween.EaseType.easeOutCubic.ToString(), iTween.LoopType.none, this.gameObject, "evEnd", this.gameObject );
		}
	}


	void evUpdateFadein( float v )
	{
		// With defaults, v = 0.5 gives scale 1.2 and alpha 0.5; as v falls to 0 the panel shrinks
		// to 1 and becomes opaque.
		float s = fadeinTapToStartScaleFloor + ( fadeinTapToStartScaleCeiling - fadeinTapToStartScaleFloor ) * v;
		float a = 1f - v;
		
		csAssistFunc.ScaleformSetXAndY( _panelTapToStart.transform, s, s );
		_panelTapToStart.alpha = a;
	}
	
	void evUpdateFadeout( float v )
	{
		// As v rises to 1 the scale reaches the ceiling and alpha reaches 0.
		float s = fadeoutTapToStartScaleFloor + ( fadeoutTapToStartScaleCeiling - fadeoutTapToStartScaleFloor ) * v;
		float a = 1f - v;
		
		csAssistFunc.ScaleformSetXAndY( _panelTapToStart.transform, s, s );
		_panelTapToStart.alpha = a;
	}

	void evEnd(){}
}
