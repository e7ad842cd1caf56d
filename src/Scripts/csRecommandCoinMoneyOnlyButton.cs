/*
 * A standalone button that reads a popup ID from the key items string under _keyCoinId and looks
 * up that set popup. It shows the popup's title and greys itself out, with its collider disabled,
 * when any of that popup's coins is already held or the popup is not found. A tap opens the money
 * popup, and a finished purchase moves to the story map.
 */
using UnityEngine;

public class csRecommandCoinMoneyOnlyButton : csRecommandCoinPopup
{
	[SerializeField]
	private UILabel _labelName;

	[SerializeField]
	private UILabel _labelPrice;

	[SerializeField]
	private UISprite _spriteBG;

	[SerializeField]
	private BoxCollider _boxCollider;

	[SerializeField]
	private string _keyCoinId;

	private csSetPopupParser.csSetPopupInfo _info;

//---------------------------------------------------------------------------

	protected override void Start()
	{
		base.Start();

		string popupId = GM.StrMgr.KeyItems.getString( _keyCoinId );
		// The default is sold out, so a missing popup entry also disables the button.
		bool bSoldOut = true;

		_info = C.GM().StrMgr.SetPopup.getSetPopupInfo( popupId );
		if( _info != null )
		{
			bSoldOut = csRecommandCoinMoneyPopup.IsHaveRecommandCoin( C.GM(), _info );
			// "@n" markers are removed so the title fits on one line.
			_labelName.text = _info.Title.Replace( "@n", string.Empty );
		}

		if( bSoldOut == true )
		{
			_spriteBG.color = new Color( 0.5f, 0.5f, 0.5f );
			_boxCollider.enabled = false;
		}
	}


//---------------------------------------------------------------------------

	public void OnBuyItem()
	{
		csRecommandCoinMoneyPopup popup = csRecommandCoinMoneyPopup.createInstanceFromPrefab();
		popup.setData( _info );
		// The handler is attached after setData, which is before the popup's Start, so a completed
		// purchase always reaches it.
		popup.evFinishedBuyCoin += () =>
		{
			C.GM().MoveScene( csGameManager.SceneState.STORY_MAP, new csSceneSwapData() );
		};
	}
}
