/*
 * Plays an advice sequence from clear info supplied by Init. If data is present, Start loads a
 * sound effect and a sprite animation at the same time, each under its own loading indicator. Each
 * completion handler sets its flag and calls playAniAndSe, which plays only once both are loaded,
 * so either may finish first. When the animation ends, or at once if none loaded, delayNextProc
 * waits 1.5 seconds and may show a popup. showAdviceMessage then hides the animation and types out
 * the message, and the button appears when typing ends.
 */
using UnityEngine;
using System.Collections;

public class csStoryMapMoneyAdvice : csFullSCComponentBase
{
	#region SERIALIZE_FIELD

	[SerializeField] protected	SsSprite				_spriteAniEnding;
	[SerializeField] protected	UITexture				_texAdvice;
	[SerializeField] protected	TypeEffect				_typeEffect;
	[SerializeField] protected	GameObject				_objBtn;
	[SerializeField] protected	GameObject				_objFocus;

	#endregion

	#region MEMBER
	
	protected csStoryMapMoneySwapData.ClearInfo	_data;
	
	private AudioClip								_se;
	private SsAnimation								_ani;
	private bool									_isSeLoad = false;
	private bool									_isAniLoad = false;
	private bool									_isSetFocusPos;
	private Vector3									_posFocus = Vector3.zero;

	#endregion

	#region STATIC_METHOD

	public static csStoryMapMoneyAdvice createInstanceFromPrefab()
	{
		csStoryMapMoneyAdvice ret = csAssistFunc.LoadTargetProjectPrefab<csStoryMapMoneyAdvice>(C.MAINROOT(), "StoryMap", "MapAdvicePage");
		return ret;
	}

	#endregion
	
	#region UNTIY_EVENT

	protected override void Awake()
	{
		base.Awake();

		// At 30 characters per second, a 60-character message takes about 2 seconds to type.
		_typeEffect.charsPerSecond = 30;
		_objBtn.SetActive(false);
		_objFocus.SetActive(false);
	}

	protected override void Start()
	{
		base.Start();

		if ( _data != null )
		{
			// DrawLoading is called once per load, and each completion handler calls StopLoading
			// once.
			GM.DrawLoading();
			GM.SoundMgr.loadSeFile("Sound/" + _data.MapAniSe, evFinishedLoadSE);
			GM.DrawLoading();
			var loader = this.gameObject.AddComponent<ResourcesLoadFromLocal>();
			loader.LoadFile("STEND/", _data.MapAniFile
				, typeof(SsAnimation), evFinishLoadAni
			);
		}
	}
	
	private void evFinishLoadAni(object obj, AssetBundle bundle)
	{
		// If the loader gives no object but does give a bundle, the animation is loaded from the
		// bundle by the MapAni name.
		if ( obj == null && bundle != null && !string.IsNullOrEmpty(_data.MapAni) )
		{
			obj = bundle.Load(_data.MapAni, typeof(SsAnimation));
		}
		if(obj != null)
		{
			_ani = (SsAnimation)obj;
		}
		if ( bundle != null )
		{
			// Unload(false) releases the bundle but keeps assets already loaded from it, including
			// _ani.
			bundle.Unload( false );
			bundle = null;
		}
		GM.StopLoading();
		_isAniLoad = true;
		playAniAndSe();
	}

	private void evFinishedLoadSE(AudioClip audio)
	{
		_se = audio;
		GM.StopLoading();
		_isSeLoad = true;
		playAniAndSe();
	}
	
	private void playAniAndSe()
	{
		if(_isSeLoad && _isAniLoad)
		{
			GM.SoundMgr.play(_se);
			startAnimation(_ani);
		}
	}
	
	#endregion

	public void Init(csStoryMapMoneySwapData.ClearInfo data)
	{
		_data = data;
	}
	
	public void setFocusPosition( Vector3 vec )
	{
		// The focus marker is shown only when this is called before showAdviceMessage; the vector
		// is a world position.
		_isSetFocusPos = true;
		_posFocus = vec;
	}

	private void OnDestroy()
	{
		if ( _spriteAniEnding != null )
		{
			// The handler is detached on destroy because startAnimation attached it to the sprite.
			_spriteAniEnding.AnimationFinished -= evFinishAnimation;
		}
	}

	private void startAnimation( SsAnimation spriteAnimation )
	{
		if ( spriteAnimation != null )
		{
			var renderer = _spriteAniEnding.GetComponent<UIUnityRenderer>();
			renderer.customShaderName = "Unlit/Transparent Colored";
			renderer.customShader = Shader.Find("Unlit/Transparent Colored");

			_spriteAniEnding.enabled = true;
			_spriteAniEnding.gameObject.SetActive(true);
			_spriteAniEnding.Animation = spriteAnimation;
			// The animation plays once, so AnimationFinished starts the delayed step.
			_spriteAniEnding.PlayCount = 1;
			_spriteAniEnding.Play();
			_spriteAniEnding.AnimationFinished += evFinishAnimation;

			if ( renderer != null )
			{
				renderer.resetDrawCall();
			}
		}
		else
		{
			// With no animation, the sequence goes straight to the delayed step.
			evFinishAnimation (null);
		}

	}
	
#region ACTION_EVENT

	public void OnNextProc()
	{
		StartCoroutine( delayNextProc() );
	}

#endregion

	private void showAdviceMessage()
	{
		if ( _isSetFocusPos )
		{
			_objFocus.transform.position = _posFocus;
			_objFocus.SetActive( true );
		}

		_spriteAniEnding.gameObject.SetActive( false );
		
		csAssistFunc.LocalTransformSetXAndY( _typeEffect.transform, _data.MapContentPosX, _data.MapContentPosY );
		_typeEffect.SetText( _data.MapContent, 0 );
		// The button appears only when typing finishes, and each call adds another handler.
		_typeEffect.evFinishTypeEffect += delegate() { _objBtn.SetActive( true ); };
		
		// The advice image is loaded from "STEND/" plus MapImg, placed at the stored local x and
		// y, then resized to its pixel size.
		_texAdvice.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( "STEND/" + _data.MapImg );
		csAssistFunc.LocalTransformSetXAndY( _texAdvice.transform, _data.MapImgPosX, _data.MapImgPosY );
		_texAdvice.MakePixelPerfect();
	}

	private void evFinishAnimation(SsSprite sprite)
	{
		StartCoroutine( delayNextProc() );
	}

		
	private void moveMapPage()
	{
		// Builds Advice swap data holding the current scenario id and a copy of the clear info,
		// then returns to the story map without adding to the scene stack.
		csStoryMapMoneySwapData scene_data = new csStoryMapMoneySwapData(csGameManager.SceneState.NONE, (byte)csStoryMapMoneySwapData.SceneType.Advice, 0);
		scene_data.setData( GM.GameInfo.CurrentStoryInfo.SceMasterId );
		scene_data.ClearInfoData.copyData( _data );
		GM.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, scene_data);
	}

	private IEnumerator delayNextProc()
	{
		yield return new WaitForSeconds( 1.5f );

		// Both popup callbacks lead to showAdviceMessage, so the message appears however the popup
		// closes.
		if ( !string.IsNullOrEmpty( _data.MapPopMessage ) )
		{
			//ここに特定の言葉を表示するポップアップを挟む
			csPopup.showFitPopupOK( "" , ""
				, _data.MapPopMessage
				, delegate( string key )
				  {
						showAdviceMessage();
				  }
				, delegate( string key )
				 {
					showAdviceMessage();
				 }
				, null
			);
		}
		else
		{
			showAdviceMessage();
		}
	}

	public void OnCloaseAdvice()
	{
		OnBack ();
	}
}
