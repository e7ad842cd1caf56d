/*
 * Shows a recommendation popup for one detect info entry, in one of three layouts: an external
 * link, a notice of an item or coin that was received, or a coin purchase. setData must run before
 * Start, because Start only fills the widgets when it has already stored info, and the base Start
 * logs the open tracking code that setData builds. Start fills the message, the character and
 * banner textures, and the labels, and picks the layout from which info fields are set. OnBuyCoin
 * then either opens the stored link or falls back to the base coin purchase that uses CoinId.
 */
using UnityEngine;

public class csRecommandCoinDetectPopup : csRecommandCoinPopup
{
	[SerializeField]
	private UILabel _labelTitlePlaying;

	[SerializeField]
	private UILabel _labelTitleNext;

	[SerializeField]
	private UISprite _spriteTitleNaxtLine;

	[SerializeField]
	private UILabel _labelTitleCongratulation;

	[SerializeField]
	private TypeEffect _typeEffect;

	[SerializeField]
	private UILabel _labelChargeOnceTime;

	[SerializeField]
	private UILabel _labelChargeFullTime;

	[SerializeField]
	private UILabel _labelGetItemName;

	[SerializeField]
	private BoxCollider _boxBuyCoin;

	[SerializeField]
	private UITexture _texImgChar;

	[SerializeField]
	private UITexture _texBanner;

	private csRecommandCoinDetectInfo _info;

	private string _sceMasterId;

	private string _link;

//---------------------------------------------------------------------------

	public static csRecommandCoinDetectPopup createInstanceFromPrefab()
	{
		// Instantiates the shared "RecommandCoinPopup" prefab under the main root and returns its
		// component of this type.
		csRecommandCoinDetectPopup cRet = csAssistFunc.LoadTargetProjectPrefab<csRecommandCoinDetectPopup>( C.MAINROOT(),"Common", "RecommandCoinPopup" );

		return cRet;
	}

	protected override void Start()
	{
		base.Start();

		// The buy collider is enabled before any branch runs, so it stays enabled even on the
		// early error returns below.
		_boxBuyCoin.enabled = true;

		if( _info != null )
		{
			_typeEffect.SetText( _info.Message, 0 );

			// Both textures come from the "THUMB/" folder, so an ImgNameChar of "a" loads
			// "THUMB/a". MakePixelPerfect then resizes each widget to its texture.
			_texImgChar.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( "THUMB/" + _info.ImgNameChar );
			_texImgChar.MakePixelPerfect();

			_texBanner.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( "THUMB/" + _info.ImgNameBanner );
			_texBanner.MakePixelPerfect();

			// A link takes priority over the sale, coin and special coin IDs. In this layout the
			// "next" label shows TitleCongratulation, and the stored _link makes OnBuyCoin open a
			// URL instead of buying.
			if( !string.IsNullOrEmpty( _info.Link ) )
			{
				_labelTitleCongratulation.text = string.Empty;
				_labelGetItemName.text = string.Empty;
				_labelTitlePlaying.text = _info.TitlePlaying;
				_labelTitleNext.text = _info.TitleCongratulation;
				_labelChargeOnceTime.gameObject.SetActive( true );
				_labelChargeFullTime.gameObject.SetActive( true );

				_link = _info.Link;
			}
			else if( !string.IsNullOrEmpty( _info.GetSaleId ) ||
				!string.IsNullOrEmpty( _info.GetCoinId ) )
			{
				// GetSaleId wins when both IDs are set. If the lookup fails, an error popup
				// appears and Start returns with the labels left as they are in the prefab.
				if( !string.IsNullOrEmpty( _info.GetSaleId ) )
				{
					csItemInfo itemInfo = GM.StrMgr.Items.getItemInfo( _info.GetSaleId );
					if( itemInfo == null )
					{
						csPopup.showPopup( ePOPUP_TYPE.OK, "ERROR", "Not found itemInfo = " + _info.GetSaleId );
						return;
					}
					// Shows the received amount, e.g. "Potion : 2 -> 3" for a previous count of 2
					// and a current count of 3.
					_labelGetItemName.text = itemInfo.Name + " : " + _info.GetItemPrevCount + " -> " + _info.GetItemCurrentCount;
				}
				else
				{
					csCoinInfo coinInfo = GM.StrMgr.Coin.getCoinInfoWithCoinId( _info.GetCoinId );
					if( coinInfo == null )
					{
						csPopup.showPopup( ePOPUP_TYPE.OK, "ERROR", "Not found coinInfo = " + _info.GetCoinId );
						return;
					}
					_labelGetItemName.text = coinInfo.Name + " : " + _info.GetItemPrevCount + " -> " + _info.GetItemCurrentCount;
				}

				_labelTitleCongratulation.text = _info.TitleCongratulation;
				_labelTitlePlaying.text = string.Empty;
				_labelTitleNext.text = string.Empty;
				// The congratulation layout hides both charge labels and the title divider sprite,
				// which the other branches leave untouched.
				_labelChargeOnceTime.gameObject.SetActive( false );
				_labelChargeFullTime.gameObject.SetActive( false );
				_spriteTitleNaxtLine.gameObject.SetActive( false );
			}
			else if( !string.IsNullOrEmpty( _info.SpecialCoinId ) )
			{
				_boxBuyCoin.enabled = true;
				// Setting CoinId here is what gives the base OnBuyCoin a coin to purchase.
				CoinId = _info.SpecialCoinId;
				_labelTitleCongratulation.text = string.Empty;
				_labelGetItemName.text = string.Empty;
				_labelTitlePlaying.text = _info.TitlePlaying;
				_labelTitleNext.text = _info.TitleNext;
				_labelChargeOnceTime.gameObject.SetActive( true );
				_labelChargeFullTime.gameObject.SetActive( true );
			}
			else if( GM.GameInfo.StatusInfo.isHavepurchaseHistory == false )
			{
				_boxBuyCoin.enabled = true;
				CoinId = _info.SpecialCoinId;
				_labelTitleCongratulation.text = string.Empty;
				_labelGetItemName.text = string.Empty;
				_labelTitlePlaying.text = _info.TitlePlaying;
				_labelTitleNext.text = _info.TitleNext;
				_labelChargeOnceTime.gameObject.SetActive( true );
				_labelChargeFullTime.gameObject.SetActive( true );
			}
			else
			{
				_boxBuyCoin.enabled = true;
				CoinId = _info.SpecialCoinId;
				_labelTitleCongratulation.text = string.Empty;
				_labelGetItemName.text = string.Empty;
				_labelTitlePlaying.text = _info.TitlePlaying;
				_labelTitleNext.text = _info.TitleNext;
				_labelChargeOnceTime.gameObject.SetActive( true );
				_labelChargeFullTime.gameObject.SetActive( true );
			}
		}
	}

	/// <summary>
	/// Builds the open and buy tracking codes. Null info closes the popup through OnClose, which
	/// raises evCancel. With a link, sceMasterId "01_02" and InfoId "7", the open code is
	/// "PP_OPEN_01_02_99_NKT2LINK_7". With no link and an empty sceMasterId, both codes stay unset.
	/// </summary>
	public void setData( csRecommandCoinDetectInfo info, string sceMasterId, string tag )
	{
		if( info == null )
		{
			MyDebug.Log( "INFO NULL" );
			OnClose();
			return;
		}

		_info = info;

		if( !string.IsNullOrEmpty( _info.Link ) )
		{
			_trackingCodeOpen = kTRACKING_PP_OPEN + sceMasterId + "_99_NKT2LINK_" + info.InfoId;
			_trackingCodeBuy = kTRACKING_PP_PURC + sceMasterId + "_99_NKT2LINK_" + info.InfoId;
		}
		else if( !string.IsNullOrEmpty( sceMasterId ) )
		{
			_trackingCodeOpen = kTRACKING_PP_OPEN + sceMasterId + tag;
			if( string.IsNullOrEmpty( tag ) )
			{
				// The suspect suffix is added only when tag is empty and sceMasterId is shorter
				// than the 14-character master ID format. For example, "01_02" with InfoId "3"
				// gives open "PP_OPEN_01_02_99_SUSPECT_3" and buy "PP_PURC_01_02_3". The buy code
				// never receives the suffix.
				if( sceMasterId.Length < kTRACKING_MASTER_ID.Length )
				{
					_trackingCodeOpen += kTRACKING_SUSPECT;
				}
			}
			_trackingCodeBuy = kTRACKING_PP_PURC + sceMasterId + tag;

			_trackingCodeOpen = _trackingCodeOpen + "_" + info.InfoId;
			_trackingCodeBuy = _trackingCodeBuy + "_" + info.InfoId;
		}
	}

//---------------------------------------------------------------------------

	private void evChargeHP()
	{
	}

	/// <summary>
	/// When a link was stored, this logs the buy code and opens the URL, so no purchase starts and
	/// evFinishedBuyCoin is not raised.
	/// </summary>
	public override void OnBuyCoin()
	{
		if( string.IsNullOrEmpty( _link ) == true )
		{
			base.OnBuyCoin();
		}
		else
		{
			if( string.IsNullOrEmpty( _trackingCodeBuy ) == false )
			{
				GM.sendMyAnalyticsLog( _trackingCodeBuy );
			}
			Application.OpenURL( _link );
		}
	}
}
