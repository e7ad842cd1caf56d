/*
 * One coin button in the money popup. The owner calls setCoinInfo before Start, and Start then
 * shows the name and the price taken from the coin table. A tap raises evTouchItem with the stored
 * coin ID so the owning popup can start the purchase.
 */
using UnityEngine;

public class csRecommandCoinMoneyBuyItem : MonoBehaviour
{
	public delegate void TouchItem( string coinId );
	public event TouchItem evTouchItem;

	private string _coinId;

	private string _coinName;

	[SerializeField]
	private UILabel _labelCoinName;

	[SerializeField]
	private UILabel _labelCoinPrice;

//---------------------------------------------------------------------------

	public static csRecommandCoinMoneyBuyItem createFromPrefab( csSetPopupCoinsParser.SetPopupCoinInfo.BtnType type )
	{
		csRecommandCoinMoneyBuyItem cRet = null;

		// The Big type loads the big prefab, and any other type loads the normal one.
		if( type == csSetPopupCoinsParser.SetPopupCoinInfo.BtnType.Big )
		{
			cRet = csAssistFunc.LoadProjectPrefab<csRecommandCoinMoneyBuyItem>( "Common", "RecommandCoinMoneyBuyBigItem" );
		}
		else
		{
			cRet = csAssistFunc.LoadProjectPrefab<csRecommandCoinMoneyBuyItem>( "Common", "RecommandCoinMoneyBuyNormalItem" );
		}

		return cRet;
	}

	void Start()
    {
		// If the info was not set or a label is not assigned, Start leaves every label as it is in
		// the prefab.
		if ( string.IsNullOrEmpty( _coinId ) ||
			string.IsNullOrEmpty( _coinName ) )
        {
            return;
        }

		if ( object.ReferenceEquals( _labelCoinName, null ) )
		{
			return;
		}

		if( object.ReferenceEquals( _labelCoinPrice, null ) )
		{
			return;
		}

		_labelCoinName.text = _coinName;

		csCoinInfo coinInfo = C.GM().StrMgr.Coin.getCoinInfoWithCoinId( _coinId );
		if( coinInfo != null )
		{
			// Shows the price in yen, e.g. "(¥120)". The price label is left unchanged when the
			// coin ID is not in the table.
			_labelCoinPrice.text = "(¥" + coinInfo.Price + ")";
		}
    }

	public void setCoinInfo( string coinId, string coinName )
	{
		_coinId = coinId;
		_coinName = coinName;
	}

	public void OnTouchItem()
	{
		// A tap with no subscriber does nothing.
		if ( !object.ReferenceEquals( evTouchItem, null ) )
		{
			evTouchItem( _coinId );
		}
	}
}
