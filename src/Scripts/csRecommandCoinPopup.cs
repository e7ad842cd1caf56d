/*
 * Base class for the coin recommendation popups. It holds the coin to buy and the open and buy
 * tracking codes, which subclasses fill before Start. Start subscribes to the purchase events of
 * GM.BuyCoin and logs the open code, and OnDestroy removes those subscriptions. OnBuyCoin logs the
 * buy code, looks up the coin's row and starts the purchase. A completed purchase shows a message,
 * raises evFinishedBuyCoin and closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class csRecommandCoinPopup : csPopupComponentBase
{
	public delegate void BuyCancel();
	public event BuyCancel evCancel;

	public delegate void FinishedBuyCoin();
	public event FinishedBuyCoin evFinishedBuyCoin;

	public const string kTRACKING_PP_OPEN = "PP_OPEN_";
	public const string kTRACKING_PP_PURC = "PP_PURC_";
	/// <summary>
	/// Its 14-character length is the threshold the detect popup uses to decide whether to add the
	/// suspect suffix.
	/// </summary>
	public const string kTRACKING_MASTER_ID = "01_01_01_01_01";
	public const string kTRACKING_SUSPECT = "_99_SUSPECT";
	public const string kTRACKING_START = "_99_START";
	public const string kTRACKING_END = "_99_END";
	public const string kTRACKING_DETECT2_LINK = "_99_NKT2LINK";

	private string _coinId;
	protected string _trackingCodeOpen;
	protected string _trackingCodeBuy;

//---------------------------------------------------------------------------

	protected string CoinId
	{
		get { return _coinId; }
		set { _coinId = value; }
	}

	protected override void Start()
	{
		base.Start();

		// Removing these in OnDestroy works with new delegate instances, because C# delegate
		// equality compares target and method.
		GM.BuyCoin.evClose += new csBuyCoin2.ClosePop( evClose );
		GM.BuyCoin.evCompleteBuyPop += new csBuyCoin2.CompleteBuyPop( evCompleteBuyPop );
		GM.BuyCoin.evInvalidBuyPop += new csBuyCoin2.InvalidBuyPop( evInvalidBuyPop );

		// The open code is logged only here, so it has to be set before Start runs.
		if( string.IsNullOrEmpty( _trackingCodeOpen ) == false )
		{
			GM.sendMyAnalyticsLog( _trackingCodeOpen );
		}
	}

	protected virtual void OnDestroy()
	{
		GM.BuyCoin.evClose -= new csBuyCoin2.ClosePop( evClose );
		GM.BuyCoin.evCompleteBuyPop -= new csBuyCoin2.CompleteBuyPop( evCompleteBuyPop );
		GM.BuyCoin.evInvalidBuyPop -= new csBuyCoin2.InvalidBuyPop( evInvalidBuyPop );
	}

//---------------------------------------------------------------------------

	public void OnClose()
	{
		// Cancel listeners run before the popup goes back.
		if( !object.ReferenceEquals( evCancel, null ) )
		{
			evCancel();
		}

		OnBack();
	}

	// 구매 버튼 클릭
	public virtual void OnBuyCoin()
	{
		if( string.IsNullOrEmpty( _trackingCodeBuy ) == false )
		{
			GM.sendMyAnalyticsLog( _trackingCodeBuy );
		}

		// A null coin ID skips the purchase, leaving only the logging. An empty string still
		// reaches the table lookup.
		if( !object.ReferenceEquals( _coinId, null ) )
		{
			Dictionary<string, string> coinData = GM.StrMgr.Coin.getDic( _coinId );

			if ( object.ReferenceEquals( coinData, null ) )
			{
				csPopup.showPopup( ePOPUP_TYPE.OK, "ERROR", "Not found coinid = " + _coinId );
				return;
			}

			// 코인 구매
			int price = csAssistFunc.ToInt( coinData[ "price" ] );
			int coinId = csAssistFunc.ToInt( coinData[ "coin_id" ] );

			GM.BuyCoin.buyCoin( price, coinId );
		}
	}

	private void evClose()
	{
	}

	/// <summary>
	/// Listeners are notified before OnBack closes the popup.
	/// </summary>
	private void evCompleteBuyPop()
	{
		// 구매 완료
		csBottomMessagePop.showMessage( csBottomMessagePop.IconType.None, csGameManager.GetString( "IT000022" ) );
		if( !object.ReferenceEquals( evFinishedBuyCoin, null ) )
		{
			evFinishedBuyCoin();
		}

		OnBack();
	}

	private void evInvalidBuyPop()
	{
	}
}
