/*
 * Redraws a count label, its shadow and a number sprite every frame from the player's HP value, so
 * the display follows changes made elsewhere without any notification.
 */
using UnityEngine;



public class csStoryTicket : csStoryUserStatusPartsBase 
{
	private const string kKEY_COMMONNUMBER = "txt_story_no";

	//=========================================================================================
	// ゲームオブジェクトへの参照
	//=========================================================================================
	//シオリボタン：残り
	[SerializeField]	private UISprite[]	_spriteTickets;		// しおり表示中UIスプライトリスト
	[SerializeField]	private UILabel		_labelTicket;		// しおり表示
	[SerializeField]	private UILabel		_labelTicketShadow;	// しおり表示影
	//［UI.Sprite］名前表示バック
	[SerializeField] private UISprite _spriteTicket;
	
	// フェード 推奨0.01=1.0sec 0.02=0.5
	[SerializeField]	private float		_fadeSpd = 1f;
	// フェード用
	private float[] _alphaList = new float[2];

	void Start()
	{
		UpdateView();
	}

	void Update()
	{
		//追加ターンに補う為App.
		UpdateView();
	}

	private void UpdateView()
	{
		//シオリの表示
		if(null != _labelTicket)
		{
			_labelTicket.text = this.Parent.GM.GameInfo.StatusInfo.HP.ToString();
		}
		if(null != _labelTicketShadow)
		{
			// The shadow copies the main label's text with a [b] prefix.
			_labelTicketShadow.text = "[b]" + _labelTicket.text;
		}

		if(null != _spriteTicket)
		{
			//数字の表示（9まで）
			int hp = this.Parent.GM.GameInfo.StatusInfo.HP;
			// Values above 9 are capped, so an HP of 12 selects sprite txt_story_no9.
			if(9 < hp) hp = 9;
			_spriteTicket.spriteName = kKEY_COMMONNUMBER + hp.ToString();
		}
	}
}
