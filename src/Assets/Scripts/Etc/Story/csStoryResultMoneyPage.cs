/*
 * Plays the money story end animation with its sound effect, then routes to the next screen. Start
 * loads the effect and the animation separately, and each load callback sets its own flag.
 * playAniAndSe starts both only after both flags are set. When the animation ends, an optional
 * clear-item popup appears. After a 1.5 second delay the view hides and chooses the Dobon advice
 * view, the story map, home, or the good/normal advice view, by end type and clear flag.
 */
using System.Collections;
using UnityEngine;

public class csStoryResultMoneyPage : csStoryResultBase {
	[SerializeField]
	protected SsSprite _spriteAniEnding;

	protected csStoryResultSwapData.Money _data;
	private AudioClip _se; 
	private SsAnimation _ani;
	
	private bool isSeLoad = false;
	private bool isAniLoad = false;
	
	protected override void Awake() {
		base.Awake();
	}
	
	protected override void Start() {
		base.Start();
		
		if (_data != null) {
			// The two DrawLoading calls pair with the two StopLoading calls, one in
			// evFinishedLoadSE and one in evFinishLoadAni.
			GM.DrawLoading();
			GM.SoundMgr.loadSeFile("Sound/" + _data.EndAnimationSE, new csSoundManager.FinishedLoadSe(this.evFinishedLoadSE));
			GM.DrawLoading();
			
			// The home BGM plays for every end type except Dobon.
			if (_data.SceEndType != csStoryDatasMoney.EndType.Dobon) {
				GM.SoundMgr.playBGM("Project/Money/Sound/bgm_home");
			}
	
			ResourcesLoadFromLocal resLoad = this.gameObject.AddComponent<ResourcesLoadFromLocal>();
			resLoad.LoadFile("STEND/", _data.EndAnimationFile, typeof(SsAnimation), new ResourcesLoadFromLocal.FinishLoadWithBundle(this.evFinishLoadAni));	
		}
	}
	
	private void evFinishLoadAni(object obj, AssetBundle bundle) {
		// If only a bundle came back, the asset named EndAnimation is taken from it. Unload(false)
		// below keeps that asset usable after the bundle is freed.
		if (obj == null && bundle != null) {
			if (!string.IsNullOrEmpty(_data.EndAnimation)) {
				obj = bundle.Load(_data.EndAnimation, typeof(SsAnimation));
			}
		}
		if (obj != null) {
			_ani = (SsAnimation)obj;
		}
				
		if (bundle != null) {
			bundle.Unload(false);
			bundle = null;
		}
		
		GM.StopLoading();
		
		isAniLoad = true;
		
		playAniAndSe();
	}
	
	private void evFinishedLoadSE(AudioClip audio) {
		_se = audio;
		GM.StopLoading();
		
		isSeLoad = true;
		
		playAniAndSe();
	}
	
	private void playAniAndSe() {
		// Whichever callback arrives second starts playback. For example, if the sound finishes
		// first, isSeLoad becomes true but isAniLoad is false, so nothing plays until the
		// animation callback sets its flag and plays both.
		if (isSeLoad && isAniLoad) {
			GM.SoundMgr.play(_se);
			startAnimation(_ani);
		}
	}

	public override void Init(csStoryResultSwapData data) {
		_data = data.MoneyData;
	}

	void OnDestroy() {
		if (this._spriteAniEnding != null) {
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
			this._spriteAniEnding.PlayCount = 1;
			this._spriteAniEnding.Play();
			// A play count of 1 means evFinishAnimation runs once, after a single pass; with no
			// animation it is called directly below.
			this._spriteAniEnding.AnimationFinished += new SsSprite.AnimationCallback(this.evFinishAnimation);
			
			if (uiUnityRenderer != null) {
				uiUnityRenderer.resetDrawCall();
			}
		}  else {
			this.evFinishAnimation(null);
		}	
	}
	
	public void OnNextProc() {
		StartCoroutine(delayNextProc());
	}
	 
	private void evFinishAnimation (SsSprite sprite) {
		// Both popup callbacks lead to OnNextProc, so the flow continues however the popup is
		// dismissed.
		if (_data.isClearItem) {
			csPopup.showFitPopupOK(string.Empty, _data.ClearItemTitle, _data.ClearItemMessage, delegate(string key) {this.OnNextProc();}, delegate(string key) {this.OnNextProc();}, null);
		} else {
			OnNextProc();
		}
	}

	private void moveMapPage() {
		// Opens the map in the Advice scene type for the current story and passes along this
		// result's clear info.
		csStoryMapMoneySwapData csStoryMapMoneySwapData = new csStoryMapMoneySwapData(csGameManager.SceneState.NONE, (byte)csStoryMapMoneySwapData.SceneType.Advice, 0);
		csStoryMapMoneySwapData.setData(GM.GameInfo.CurrentStoryInfo.SceMasterId);
		csStoryMapMoneySwapData.ClearInfoData.copyData(this._data.ClearInfoData);
		GM.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, csStoryMapMoneySwapData);
	}

	private IEnumerator delayNextProc() {
		yield return new WaitForSeconds(1.5F);
		// The view hides after the 1.5 second wait and before the next view or scene loads.
		this.gameObject.SetActive(false);
		// The Dobon end type is checked before the clear flag, so a Dobon end always shows the
		// Dobon advice. GMGE and GOODALL go to the map, ALLEND and NOEF go home, and any other
		// flag shows the good/normal advice.
		if (this._data.SceEndType == csStoryDatasMoney.EndType.Dobon) {
			base.LoadViewWithType(csStoryResult.StoryResultType.MoneyDobonAdvice);
			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = DOBON");
			}
		} else if (this._data.ClearFlag == csStoryResultSwapData.Money.ClearType.GMGE) {
			moveMapPage();
			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = GMGE");
			}
		} else if (this._data.ClearFlag == csStoryResultSwapData.Money.ClearType.GOODALL) {
			moveMapPage();
			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = GOODALL");
			}
		} else if (this._data.ClearFlag == csStoryResultSwapData.Money.ClearType.ALLEND) {
			GM.MoveSceneHome();
			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = ALL END");
			}
		} else if (this._data.ClearFlag == csStoryResultSwapData.Money.ClearType.NOEF) {
			GM.MoveSceneHome();
			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = NO EFFECT");
			}
		} else {
			base.LoadViewWithType(csStoryResult.StoryResultType.MoneyGoodNormalAdvice);
			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = NORMAL");
			}
		}
	}
}
