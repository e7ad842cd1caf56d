/*
 * Lists the purchase buttons of one set popup entry. setData stores the entry and its open
 * tracking code. Start shows the fixed single item for one button, the two fixed items for two, or
 * builds one prefab item per button inside the scroll grid for three or more. Every item's touch
 * goes to evTouchItem, which sets CoinId and the buy code and then runs the base purchase.
 * OnDestroy removes the same subscriptions, and the static IsHaveRecommandCoin overloads check
 * which coins are already held.
 */
using UnityEngine;

public class csRecommandCoinMoneyPopup : csRecommandCoinPopup
{
	[SerializeField]
	private UILabel _labelTitlePlaying;

	[SerializeField]
	private UITexture _texBG;

	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private csUIGrid _grid;

	[SerializeField]
	private GameObject _objGroup1;

	[SerializeField]
	private GameObject _objGroup2;

	[SerializeField]
	private GameObject _objGroup3;

	[SerializeField]
	private csRecommandCoinMoneyBuyItem _itemGroup01;

	[SerializeField]
	private csRecommandCoinMoneyBuyItem[] _itemGroup02;

	private csSetPopupParser.csSetPopupInfo _info;

//---------------------------------------------------------------------------

	public static csRecommandCoinMoneyPopup createInstanceFromPrefab()
	{
		csRecommandCoinMoneyPopup cRet = csAssistFunc.LoadTargetProjectPrefab<csRecommandCoinMoneyPopup>( C.MAINROOT(), "Common", "RecommandCoinMoneyPopup" );

		return cRet;
	}

	/// <summary>
	/// Returns false when the popup ID is not found.
	/// </summary>
	public static bool IsHaveRecommandCoin( string popupId )
	{
		bool bRet = false;

		csSetPopupParser.csSetPopupInfo info = C.GM().StrMgr.SetPopup.getSetPopupInfo( popupId );
		if( info != null )
		{
			bRet = csRecommandCoinMoneyPopup.IsHaveRecommandCoin( C.GM(), info );
		}

		return bRet;
	}

	/// <summary>
	/// Returns true at the first button whose coin is already held, and false for an empty button
	/// list.
	/// </summary>
	public static bool IsHaveRecommandCoin( csGameManager gm, csSetPopupParser.csSetPopupInfo info )
	{
		bool bRet = false;

		foreach( csSetPopupCoinsParser.SetPopupCoinInfo btnInfo in info.BtnList )
		{
			if( IsHaveRecommandCoin( gm, btnInfo.CoinId ) == true )
			{
				bRet = true;
				break;
			}
		}

		return bRet;
	}

	public static bool IsHaveRecommandCoin( csGameManager gm, string coinId )
	{
		// Ownership is checked against the non-consumable item list held in the game info.
		return gm.StrMgr.CoinRelation.checkHaveItem( gm.GameInfo.ItemInfo.NonConsumableItemsForCheck, coinId );
	}

	protected override void Start()
	{
		base.Start();

		// All three groups start hidden so that only the one matching the button count is shown.
		// The fixed items are subscribed whichever group is shown, and OnDestroy mirrors this.
		_objGroup1.SetActive( false );
		_objGroup2.SetActive( false );
		_objGroup3.SetActive( false );
		_itemGroup01.evTouchItem += evTouchItem;

		foreach( csRecommandCoinMoneyBuyItem item in _itemGroup02 )
		{
			item.evTouchItem += evTouchItem;
		}

		if( object.ReferenceEquals( _info, null ) == false )
		{
			_labelTitlePlaying.text = _info.Title;
			_texBG.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( "THUMB/" + _info.ImgPath );

			// A button list of zero length shows no group and no buttons.
			if( _info.BtnList.Count == 1 )
			{
				_objGroup1.SetActive( true );
				foreach( csSetPopupCoinsParser.SetPopupCoinInfo info in _info.BtnList )
				{
					_itemGroup01.setCoinInfo( info.CoinId, info.BtnName );
				}
			}
			else if ( _info.BtnList.Count == 2 )
			{
				_objGroup2.SetActive( true );
				int i = 0;
				// This assumes _itemGroup02 holds at least two items, one for each button, matched
				// by index.
				foreach( csSetPopupCoinsParser.SetPopupCoinInfo info in _info.BtnList )
				{
					_itemGroup02[i].setCoinInfo( info.CoinId, info.BtnName );
					i++;
				}
			}
			else if( _info.BtnList.Count >= 3 )
			{
				_objGroup3.SetActive( true );
				foreach( csSetPopupCoinsParser.SetPopupCoinInfo info in _info.BtnList )
				{
					csRecommandCoinMoneyBuyItem item = csRecommandCoinMoneyBuyItem.createFromPrefab( info.Type );
					// Each item's scale is reset to 1 after it is parented to the grid, and the
					// scroll view is repositioned once all items have been added.
					_grid.AddChild( item.transform, false );
					item.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
					item.setCoinInfo( info.CoinId, info.BtnName );
					item.evTouchItem += evTouchItem;
				}
				_scrollView.ResetPosition();
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		_itemGroup01.evTouchItem -= evTouchItem;

		foreach( csRecommandCoinMoneyBuyItem item in _itemGroup02 )
		{
			item.evTouchItem -= evTouchItem;
		}

		// Grid items are subscribed only in the three-or-more layout, so they are unsubscribed
		// only when that group is active.
		if( _objGroup3.activeSelf == true )
		{
			for( int i = 0; i < _grid.GetChildList().size; i++ )
			{
				Transform child = _grid.GetChild( i );
				csRecommandCoinMoneyBuyItem item = child.GetComponent<csRecommandCoinMoneyBuyItem>();
				item.evTouchItem -= evTouchItem;
			}
		}
	}

	// from set popup
	public void setData( csSetPopupParser.csSetPopupInfo info )
	{
		// Must run before Start so the base class logs the open code. For example, SceMasterId
		// "01_02" and PopupId "9" give "PP_OPEN_01_02_9", with no suspect check. The buy code is
		// built later, on each touch.
		_info = info;
		if( string.IsNullOrEmpty( info.SceMasterId ) == false )
		{
			_trackingCodeOpen = kTRACKING_PP_OPEN + info.SceMasterId + string.Empty;

			_trackingCodeOpen = _trackingCodeOpen + "_" + info.PopupId;
		}
	}

//---------------------------------------------------------------------------

	private void evTouchItem( string coinId )
	{
		// For coin "c100" and PopupId "9", the buy code becomes "PP_PURC_00_00_00_00_c100_9".
		CoinId = coinId;
		_trackingCodeBuy = "PP_PURC_00_00_00_00_" + coinId + string.Empty;
		_trackingCodeBuy = _trackingCodeBuy + "_" + _info.PopupId;
		OnBuyCoin();
	}
}
