/*
 * Runs a pop-out siori menu. Opening tweens each button sprite from this object out to its
 * matching target, spinning it and fading in a shadow; closing reverses this. _isOpen and
 * _isAnimating gate every entry point, so open, close and selection are ignored while a tween
 * runs. A value tween from 0 to 1 calls evUpdateOpen or evUpdateClose by name on each step, then
 * evEndOpen or evEndClose, which clear the animating flag. Any mouse release closes an open menu,
 * and a press maps the button's name to a siori use or the shop.
 */
using System;
using UnityEngine;

public class csStorySioriMenu : csStoryUserStatusPartsBase
{
	//=========================================================================================
	// 定数
	//=========================================================================================
	private enum BtnState { Gold, Silver, Paper, Shop };
	//=========================================================================================
	// メンバー
	//=========================================================================================
	[SerializeField]	private BoxCollider	_collider;							// ボタンのコライダ
	/// <summary>
	/// Indexed in step with _spriteSioriMenus, so it needs at least as many entries.
	/// </summary>
	[SerializeField]	private GameObject[]	_objTargets;		// ターゲット（位置指定）
	[SerializeField]	private UISprite[]	_spriteSioriMenus;		// 表示中UIスプライトリスト
	[SerializeField]	private UISprite		_spriteBG;				// 不透明にしているやつ
	
	[SerializeField]	private UISprite		_spriteBtnDammy;				// リスト表示していない時のボタン表示
	
	private bool		_isOpen;
	private bool		_isAnimating;
	[SerializeField]	private float			_duration = 0.4f;
	[SerializeField]	private float			_delay = 0.05f;
	[SerializeField]	private float			_shadow = 70f;
	[SerializeField]	private iTween.EaseType	_easeTypeOpen = iTween.EaseType.easeOutBack;
	[SerializeField]	private iTween.EaseType	_easeTypeClose = iTween.EaseType.easeInBack;

	//=========================================================================================
	// プロパティ
	//=========================================================================================
	public bool IsOpen{ get{ return _isOpen; } }
	public bool IsAnimating{ get{ return _isAnimating; } }

	//=========================================================================================
	// 関数：イベント
	//=========================================================================================
	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		//uiのボタンのほうでcollider重なりによる処理優先度で走ってしまうので、こちらで回す。
		if(Input.GetMouseButtonUp(0))
		{
			//マウスを離して後のs
			CloseMenu(true);
		}
	}

	//=========================================================================================
	// 関数
	//=========================================================================================	
	/// <summary>
	/// アクション中のボタンを有効にしておく
	/// </summary>
	private void SetBtnsActive(bool isActive)
	{
		for(int i = 0; i < _spriteSioriMenus.Length; i++)
		{
			_spriteSioriMenus[i].gameObject.SetActive(isActive);
		}
	}

	//=========================================================================================
	// 関数：イベント
	//=========================================================================================	
	/// <summary>
	/// シオリボタンを押した時の処理
	/// </summary>
	public void OnSelected()
	{
		if(_isAnimating || !_isOpen)
		{
			return;
		}
		
		// The pressed button's GameObject name must be Gold, Silver, Paper or Shop, or Enum.Parse
		// throws.
		BtnState s = (BtnState)System.Enum.Parse(typeof(BtnState), UIButton.current.name);
		switch(s)
		{
		case BtnState.Gold:
			this.Parent.Story.OnUseSiori("siori01");
			break;
		case BtnState.Silver:
			this.Parent.Story.OnUseSiori("siori02");
			break;
		case BtnState.Paper:
			this.Parent.Story.OnUseSiori("siori03");
			break;
		case BtnState.Shop:
		default:
			//ストーリー系はアイテムショップはしおり購入にかぎられているため、無条件でしおり追加にとばす。
			this.Parent.Story.OnShop();
			break;
		}
	}

	public void OpenMenu(bool isAnimating)
	{
		//開いているときは何もしない
		if(_isAnimating || _isOpen)
		{
			return;
		}
		
		SetBtnsActive(true);
		// The collider is enabled only while the menu is open; evEndClose turns it off again.
		_collider.enabled = true;
		
		for(int i = 0; i < _spriteSioriMenus.Length; i++)
		{
			GameObject tw = _objTargets[i];
			iTweenManager.MoveToXY(tw.transform.position.x, tw.transform.position.y, _duration, _delay, _spriteSioriMenus[i].gameObject, _easeTypeOpen.ToString());
			iTweenManager.RotateToZ(720f, _duration, _spriteSioriMenus[i].gameObject);
		}
		
		_isAnimating = true;
		
		// Both flags are set before the tween ends, so a release during the open animation hits
		// the _isAnimating guard instead of closing the menu.
		_isOpen = true;
		// Applying step 0 at once keeps the sprites from showing at full alpha before the tween's
		// first callback.
		evUpdateOpen(0f);
		iTweenManager.PlayWithHashTable(0f, 1f, _duration, _delay, "evUpdateOpen", _easeTypeOpen.ToString(), iTween.LoopType.none, this.gameObject, "evEndOpen", this.gameObject);
	}
	
	private void evUpdateOpen(float v)
	{
		// The shadow reaches its full _shadow value by v = 0.625; with the default 70, v = 0.5
		// gives 70*0.8 = 56, an alpha of about 0.22.
		float al = _shadow * Mathf.Clamp01(v*1.6f);
		float alf = Mathf.Clamp01(v);
		this._spriteBG.alpha = al/255f;
		this._spriteBtnDammy.alpha = alf;
		
		for(int i = 0; i < _spriteSioriMenus.Length; i++)
		{
			_spriteSioriMenus[i].alpha = alf;
		}
	}
	
	private void evEndOpen()
	{
		_isAnimating = false;
	}

	public void CloseMenu(bool isAnimating)
	{
		if(_isAnimating || !_isOpen)
		{
			return;
		}
		
		for(int i = 0; i < _spriteSioriMenus.Length; i++)
		{
			// Closing sends every sprite back to this object's own position.
			GameObject t = this.gameObject;
			iTweenManager.MoveToXY(t.transform.position.x, t.transform.position.y, _duration, _delay, _spriteSioriMenus[i].gameObject, _easeTypeClose.ToString());
			iTweenManager.RotateToZ(-720f, _duration, _spriteSioriMenus[i].gameObject);
		}
		
		_isAnimating = true;
		evUpdateClose(0f);
		iTweenManager.PlayWithHashTable(0f, 1f, _duration, _delay, "evUpdateClose", _easeTypeClose.ToString(), iTween.LoopType.none, this.gameObject, "evEndClose", this.gameObject);
	}
	
	private void evUpdateClose(float v)
	{
		float al = _shadow - (_shadow*Mathf.Clamp01(v*1.6f));
		// Buttons start at alpha 0.7 and vanish by v = 0.7, while the shadow falls to 0 by v =
		// 0.625.
		float alf = Mathf.Clamp01(1f - v - 0.3f);
		this._spriteBG.alpha = al/255f;
		this._spriteBtnDammy.alpha = alf;
		
		for(int i = 0; i < _spriteSioriMenus.Length; i++)
		{
			_spriteSioriMenus[i].alpha = alf;
		}
	}
	
	private void evEndClose()
	{
			_isAnimating = false;
			// _isOpen turns false only here, at the end of the close tween.
			_isOpen = false;
			SetBtnsActive(false);
			_collider.enabled = false;
	}
}
