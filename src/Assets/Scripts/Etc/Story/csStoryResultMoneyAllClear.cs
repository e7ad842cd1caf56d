/*
 * Plays the all-clear ending animation for a money story and then returns home. Start shows
 * loading and loads the animation file. If only a bundle comes back, it loads the named asset from
 * that bundle, then unloads the bundle and plays the sprite animation once. When the animation
 * finishes, or if no animation loaded, OnNextProc moves to the home scene.
 */
using UnityEngine;

public class csStoryResultMoneyAllClear : csStoryResultBase {
	[SerializeField]
	protected SsSprite _spriteAniEnding;

	protected csStoryResultSwapData.Money _data;
	
	protected override void Awake() {
		base.Awake();
	}
	
	protected override void Start() {
		base.Start();
		
		GM.DrawLoading();
		
		if (_data != null) {
			ResourcesLoadFromLocal resLoad = this.gameObject.AddComponent<ResourcesLoadFromLocal>();
			resLoad.LoadFile("STEND/", _data.AllEndAnimationFile, typeof(SsAnimation), delegate(object obj, AssetBundle bundle) {
				SsAnimation spriteAnimation = null;
				// The loader may return the asset itself or only a bundle. In the second case the
				// asset named AllEndAnimation is taken from the bundle, if that name is set.
				if (obj == null && bundle != null) {
					if (!string.IsNullOrEmpty(_data.AllEndAnimation)) {
						obj = bundle.Load(_data.AllEndAnimation, typeof(SsAnimation));
					}
				}
				if (obj != null) {
					spriteAnimation = (SsAnimation)obj;
				}
						
				if (bundle != null) {
					// Unload(false) frees the bundle but keeps objects already loaded from it, so
					// the animation stays usable.
					bundle.Unload(false);
					bundle = null;
				}
				
				GM.StopLoading();
				
				startAnimation(spriteAnimation);
			});
		}
	}
	
	public override void Init(csStoryResultSwapData data) {
		_data = data.MoneyData;
	}

	void OnDestroy() {
		if (this._spriteAniEnding != null) {
			// Unsubscribing on destroy stops the sprite from calling back into a destroyed
			// component.
			this._spriteAniEnding.AnimationFinished -= new SsSprite.AnimationCallback(this.evFinishAnimation);
		}
	}
	
	private void startAnimation(SsAnimation spriteAnimation) {
		if (spriteAnimation != null) {
			UIUnityRenderer uiUnityRenderer = this._spriteAniEnding.GetComponent<UIUnityRenderer>();
			uiUnityRenderer.customShaderName = "Unlit/Transparent Colored";
			uiUnityRenderer.customShader = Shader.Find("Unlit/Transparent Colored");
			
			this._spriteAniEnding.enabled = true;
			this._spriteAniEnding.gameObject.SetActive(true);
			
			this._spriteAniEnding.Animation = spriteAnimation;
			// A play count of 1 makes the finished callback fire after a single run.
			this._spriteAniEnding.PlayCount = 1;
			this._spriteAniEnding.Play();
			this._spriteAniEnding.AnimationFinished += new SsSprite.AnimationCallback(this.evFinishAnimation);
			
			if (uiUnityRenderer != null) {
				uiUnityRenderer.resetDrawCall();
			}
		}  else {
			// When no animation is available, this skips straight to the finish path and goes
			// home.
			this.evFinishAnimation(null);
		}	
	}
	
	public void OnNextProc() {
		GM.MoveSceneHome();
	}
	 
	private void evFinishAnimation (SsSprite sprite) {
		OnNextProc();		
	}
}
