/*
 * Shows an advice screen after a money story. Init takes the money result data. Start places the
 * advice text and types it out, loads the advice and background images, and subscribes to the
 * coin-purchase popup events, which OnDestroy removes. The next button stays hidden until the
 * typing finishes. Pressing it builds ready-story data from the current story info plus this
 * result's clear info and moves to the ready-story scene without stacking.
 */
using System;
using UnityEngine;

public class csStoryResultMoneyAdviceBase : csStoryResultBase {
	[SerializeField]
	protected UITexture _texAdvice;
	[SerializeField]
	protected UITexture _texAdviceBG;
	[SerializeField]
	protected GameObject _objBtn;
	[SerializeField]
	protected TypeEffect _typeEffect;
	
	/// <summary>
	/// Set in Init, which must run before Start. If it stays null, Start skips all content setup
	/// but still subscribes to the purchase events.
	/// </summary>
	protected csStoryResultSwapData.Money _data;
	
	protected override void Awake() {
		base.Awake();
		
		// Hidden until the type effect reports it has finished, so the player can't continue in
		// the middle of the text.
		_objBtn.SetActive(false);

		// At 30 characters per second, a 150-character advice text takes about 5 seconds to type
		// out.
		this._typeEffect.charsPerSecond = 30;
		
	}
	
	protected override void Start() {
		base.Start();

		if (_data != null) {
			csAssistFunc.LocalTransformSetXAndY(_typeEffect.transform, _data.ContentPosX, _data.ContentPosY);
			
			_typeEffect.SetText(_data.ContentAdvice, 0);
			// Delegate.Combine appends this handler and keeps any finish handlers already
			// attached.
			_typeEffect.evFinishTypeEffect = (TypeEffect.FinishTypeEffect)Delegate.Combine(_typeEffect.evFinishTypeEffect, (TypeEffect.FinishTypeEffect)delegate {
				this._objBtn.SetActive(true);
			});
			
			this._texAdvice.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("STEND/" + _data.ImgAdvice);
			this._texAdviceBG.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("STEND/" + _data.ImgAdviceBG);
			
			csAssistFunc.LocalTransformSetXAndY(_texAdvice.transform, _data.ImagePosX, _data.ImagePosY);
			// Called after the textures are assigned, so the widgets take the sizes of the loaded
			// images.
			_texAdvice.MakePixelPerfect();
			_texAdviceBG.MakePixelPerfect();
		}

		GM.BuyCoin.evClose += new csBuyCoin2.ClosePop(this.evBuyClose);
		GM.BuyCoin.evCompleteBuyPop += new csBuyCoin2.CompleteBuyPop(this.evBuyComplete);
	}

	private void OnDestroy() {
		// Removing works with new delegate instances because delegate equality compares the target
		// and the method.
		GM.BuyCoin.evClose -= new csBuyCoin2.ClosePop(this.evBuyClose);
		GM.BuyCoin.evCompleteBuyPop -= new csBuyCoin2.CompleteBuyPop(this.evBuyComplete);
	}

	public override void Init(csStoryResultSwapData data) {
		_data = data.MoneyData;
	}
	
	public void OnNextProc() {
		moveNextScene();
	}
	
	private void moveNextScene() {
		csReadyStorySwapData csReadyStorySwapData = new csReadyStorySwapData(csGameManager.SceneState.TOPPAGE, 1, 0);
		StoryInfo currentStoryInfo = GM.GameInfo.CurrentStoryInfo;
		csReadyStorySwapData.MoneyData.setData(currentStoryInfo.SceMasterId, currentStoryInfo.NeedHPTicket, currentStoryInfo.StageTitle, currentStoryInfo.StageSubTitle, currentStoryInfo.SceneSubTitle, currentStoryInfo.SceneThumbnail, currentStoryInfo.SceneThumbnailUrl, currentStoryInfo.SceneThumbnailVer);
		// Copies the clear info so the ready-story scene receives this result's data.
		csReadyStorySwapData.MoneyData.ClearInfoData.copyData(this._data.ClearInfoData);
		GM.MoveSceneNoStack(csGameManager.SceneState.READY_STORY, csReadyStorySwapData);
	}
	
	private void evBuyClose() {
	}
	
	private void evBuyComplete() {
	}
}
