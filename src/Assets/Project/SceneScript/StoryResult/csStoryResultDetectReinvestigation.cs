/*
 * Runs the reinvestigation screen. On Start it asks the server for reinvestigation info for the
 * stage stored by Init, and the response sets the character picture, a typewriter line and one
 * carousel card per suspect. Tapping a card starts that card's scene. When no Rupe limit is left,
 * the screen first uses a held item, buys one with coins, or offers the shop. Every request ends
 * in receiveData, which branches on Url_Type. A successful buy leads to a use, and a successful
 * use leads to starting the scene whenever _directMoveNextSceneData holds the tapped card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csStoryResultDetectReinvestigation : csStoryResultBase {
	[SerializeField]
	private UIScrollView _scrollView = null;
	[SerializeField]
	private UIGrid _grid = null;
	[SerializeField]
	private UICenterOnChild _centerOnChild = null;
	[SerializeField]
	private UITexture _texChar = null;
	[SerializeField]
	private TypeEffect _typeEffect = null;
	[SerializeField]
	private UITexture _textureFukidashi = null;
	[SerializeField]
	private GameObject _objectBtnNext = null;
	[SerializeField]
	private UILabel _labelRupe		= null;
	[SerializeField]
	private UILabel _labelMyRupe	= null;
	/// <summary>
	/// Held item count copied from ItemInfoDetect by refreshLabel each frame; OnBtnAdd and
	/// evTouchedItem branch on it.
	/// </summary>
	private int _myRupe = 0;
	
	// 再捜査回数
	private int _curNumCnt = 0;
	
	/// <summary>
	/// Card objects in the order they were added; OnBtnPrev and OnBtnNext look up the centred
	/// card's index here to find its neighbours.
	/// </summary>
	private List<GameObject> _listItems = new List<GameObject>();
	// （現在の）持っているルーペの数
	private int _curLimitNum = 0;
	// （現在の）まだ一人以上未読の人数
	private int _curLeftNum = 0;
	// もともと見れたルーペの数
	private int _limitNum = 0;
	// 次のシーンのマスターID
	private string _nextSceMasterId;
	// 次のシーンに行くために必要なHP
	private int _needNextHp = 0;

	// 開始時にサーバーから取得するのに使用するステージID
	private string _StageNo;
	private bool _isReinvestigationFromBad = false;

	[SerializeField]
	private csUIVerticalLabel _labelNormal = null;
	[SerializeField]
	private csUIVerticalLabel _labelForCheck = null;

	/// <summary>
	/// The card tapped when no limit was left. While it is set, a buy response chains into a use
	/// and a use response chains into starting this card's scene. receiveErrorData clears it, so a
	/// failed request leaves nothing pending.
	/// </summary>
	private ReinvestigationData _directMoveNextSceneData = null;

	protected override void Awake() {
		base.Awake();
	}
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		// The request carries _StageNo, which only Init sets, so Init must have run before Start.
		sendGetReinvestigation(_StageNo, _isReinvestigationFromBad);
		GM.SoundMgr.playBGM("Project/Detect/Sound/bgm_thinkingtime");
	}

	public override void Init(csStoryResultSwapData data) {
		base.Init(data);
		_StageNo = data.DetectData.StageID;
		_isReinvestigationFromBad = data.DetectData.IsReinvestigationFromBad;
	}

	void Update() {
		refreshLabel();
	}

	// カウントラベルをゲームの情報にあわせて更新する
	private void refreshLabel() {
		// The count is read again on every frame instead of being cached, so the label follows
		// whatever the game info currently holds.
		ItemInfoDetect itemDetect = GM.GameInfo.getItemInfo<ItemInfoDetect>();
		_myRupe = itemDetect.Rupe;

		// _labelRupe shows the server limit through the @d template, while _labelMyRupe shows the
		// held count as a bare number.
		_labelRupe.text   = csGameManager.GetString("RT000003").Replace("@d", _curLimitNum.ToString());
		_labelMyRupe.text = _myRupe.ToString();
	}

	// 再捜査記録を一つ追加する
	private void addItem(ReinvestigationData data) {
		csStoryResultDetectReinvestigationItem script = csAssistFunc.LoadTargetProjectPrefab<csStoryResultDetectReinvestigationItem>(C.MAINROOT(), "StoryResult", "DetectReinvestigationItem");
		script.setData(data);
		// Taps on the card come back through evTouchItem into evTouchedItem.
		script.evTouchItem += evTouchedItem;
		_listItems.Add(script.gameObject);
		_grid.AddChild(script.gameObject.transform, false);
	}

	
	// 閉じるボタン
	public void OnClose() {
		GM.MoveSceneHome();
	}
	
	// "次に進む"ボタン
	public void OnDone() {
		// _nextSceMasterId is set only by the DTGetReinvestigationInfo response, so before that
		// response arrives this sends null.
		sendEndReinvestigationStage(_nextSceMasterId);
	}

	// "ルーペ取得"ボタン
	public void OnBtnAdd() {
		// There are three cases. If an item is held, it is used after the player confirms.
		// Otherwise, with coins above zero, the sale_rupe shop item is bought, and when no card is
		// pending the buy response only shows a popup. With no coins, the shop is offered.
		if(_myRupe > 0) {
			csPopup.showPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("RT000021"), delegate(string key) {
				sendUseARItem(_StageNo, 1);
			}, null, csGameManager.GetString("CM000002"), csGameManager.GetString("CM000003"));
		}
		else if(GM.GameInfo.StatusInfo.Coin > 0) {
			string sale_rupe = GM.StrMgr.KeyItems.getString("sale_rupe");
			csItemInfo rupeItem = GM.StrMgr.Items.getItemInfo(sale_rupe);
			if(rupeItem != null) {
				string strMessage = csGameManager.GetString("RT000026");
				string strOk = csGameManager.GetString("SH000017");
				string strNo = csGameManager.GetString("SH000018");
				
				csPopup.showPopupYESNO(string.Empty, string.Empty, strMessage,
				                       delegate(string a) {
					sendBuyGeneralItem(rupeItem);
				},
				                       null, strOk, strNo);
			}
			else {
				Debug.Log("FFFFFFFFFFFFF");
			}
		}
		else {
			csPopup.showPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("RT000022"), delegate(string key) {
				// The shop request nests a STORY_RESULT swap data of type DetectReinvestigation
				// for this stage as PrevInitSwapData inside the outer swap data.
				csStoryResultSwapData stuyResultData = new csStoryResultSwapData(csGameManager.SceneState.STORY_RESULT, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
				stuyResultData.DetectData.setReinvestigationStageId(_StageNo);
				
				csSceneSwapData preINITSwapData = new csSceneSwapData(csGameManager.SceneState.STORY_RESULT, 0, 0);
				preINITSwapData.PrevInitSwapData = stuyResultData;
				
				GM.MoveScene(csGameManager.SceneState.SHOP, preINITSwapData);
			}, null, csGameManager.GetString("CM000002"), csGameManager.GetString("CM000003"));
		}
	}

	// "ルーペ取得"ボタン
	public void OnBuyRupe() {
		string sale_rupe = GM.StrMgr.KeyItems.getString("sale_rupe");
		csItemInfo rupeItem = GM.StrMgr.Items.getItemInfo(sale_rupe);
		if(rupeItem != null) {
			// The template gets the item name for @s, the current coins for @d1 and the coins left
			// after buying for @d2. For example, 50 coins and a 10-coin item give 50 and 40.
			string strMessage = csGameManager.GetString("SH000016").Replace("@s", rupeItem.Name);
			strMessage = strMessage.Replace("@d1", GM.GameInfo.StatusInfo.Coin.ToString());
			strMessage = strMessage.Replace("@d2", (GM.GameInfo.StatusInfo.Coin - rupeItem.Coin).ToString());
			
			string strOk = csGameManager.GetString("SH000017");
			string strNo = csGameManager.GetString("SH000018");
			
			csPopup.showPopupYESNO(string.Empty, string.Empty, strMessage,
			                       delegate(string a) {
				sendBuyGeneralItem(rupeItem);
			},
			                       null, strOk, strNo);
		}
		else {
			Debug.Log("FFFFFFFFFFFFF");
		}
	}

	public void OnBtnPrev() {
		// With nothing centred the index counts as 0. IndexOf gives -1 for an object that is not
		// in _listItems, so Prev then targets -2 and does nothing, while Next targets 0.
		int centeredIndex = 0;
		if(_centerOnChild.centeredObject != null) {
			centeredIndex = _listItems.IndexOf(_centerOnChild.centeredObject);
		}

		int targetIndex = centeredIndex - 1;
		if(0 <= targetIndex) {
			_centerOnChild.CenterOn(_listItems[targetIndex].transform);
		}
	}

	public void OnBtnNext() {
		int centeredIndex = 0;
		if(_centerOnChild.centeredObject != null) {
			centeredIndex = _listItems.IndexOf(_centerOnChild.centeredObject);
		}
		
		int targetIndex = centeredIndex + 1;
		if(targetIndex < _listItems.Count) {
			_centerOnChild.CenterOn(_listItems[targetIndex].transform);
		}
	}



	// 再捜査記録をタッチしたとき
	private void evTouchedItem(ReinvestigationData data) {
		// 記録が閲覧可能ならば閲覧する
		if(data.IsRead) {
			// 再捜査を開始
			sendEndReinvestigation(data.SceMasterId);
			return;
		}

		// ルーペが無かったら
		if(_curLimitNum <= 0) {
			// With no limit left, a held item is used, coins buy one, or else the shop is offered.
			// The first two store the card so that the response chain ends by starting its scene.
			// Read cards, and any card tapped while limit remains, start at once.
			if(_myRupe > 0) {
				csPopup.showPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("RT000023"), delegate(string key) {
					// The card is stored before the request, so the ShopUseARItem response can
					// find it.
					_directMoveNextSceneData = data;
					sendUseARItem(_StageNo, 1);
				}, null, csGameManager.GetString("CM000002"), csGameManager.GetString("CM000003"));
			}
			else if(GM.GameInfo.StatusInfo.Coin > 0) {


				string sale_rupe = GM.StrMgr.KeyItems.getString("sale_rupe");
				csItemInfo rupeItem = GM.StrMgr.Items.getItemInfo(sale_rupe);
				if(rupeItem != null) {
					string strMessage = csGameManager.GetString("RT000024");
					string strOk = csGameManager.GetString("RT000012");
					string strNo = csGameManager.GetString("SH000018");
					
					csPopup.showPopupYESNO(string.Empty, string.Empty, strMessage,
					                       delegate(string key) {
						// Set before buying, so the buy response uses the item and the use
						// response then starts this card's scene.
						_directMoveNextSceneData = data;
						sendBuyGeneralItem(rupeItem);
					},
					                       null, strOk, strNo);
				}
				else {
					Debug.Log("FFFFFFFFFFFFF");
				}


			}
			else {
				csPopup.showPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("RT000022"), delegate(string key) {
					csStoryResultSwapData stuyResultData = new csStoryResultSwapData(csGameManager.SceneState.STORY_RESULT, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
					stuyResultData.DetectData.setReinvestigationStageId(_StageNo);
					
					csSceneSwapData preINITSwapData = new csSceneSwapData(csGameManager.SceneState.STORY_RESULT, 0, 0);
					preINITSwapData.PrevInitSwapData = stuyResultData;
					
					GM.MoveScene(csGameManager.SceneState.SHOP, preINITSwapData);
				}, null, csGameManager.GetString("CM000002"), csGameManager.GetString("CM000003"));
			}
		}
		else {
			// 再捜査を開始
			sendEndReinvestigation(data.SceMasterId);
		}
	}

	private System.Collections.IEnumerator CheckReinvestigationZeroTutorial() {
		// Checked one frame after the info response, once _curLimitNum and _curLeftNum are set.
		// The tutorial fires only with zero limit and at least one unread suspect, for example
		// limit 0 with 2 unread.
		yield return null;
		
		if(_curLimitNum == 0 && 0 < _curLeftNum) {
			csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.ReinvestigationZero, _StageNo);
		}
	}

	// 再捜査シーンに入ったときに直接持ってくる
	private void sendGetReinvestigation(string stageId, bool isFromBadend) {
		// from_badend is sent as "Y" or "N" depending on the flag stored by Init.
		string[] param = {
			"sce_stage_id",		stageId,
			"from_badend",		(isFromBadend ? "Y" : "N")
		};
		GM.NetMgr.SendPacket(param, csNetManager.Url_Type.DTGetReinvestigationInfo, gameObject, receiveData);
	}

	// 再捜査を強行開始するのに使用
	private void sendEndReinvestigation(string sceneMasterId) {
		string[] param = {
			"sce_master_id",	sceneMasterId
		};
		// The response lands in the DTEndReinvestigation branch, which updates the status and
		// moves to the story.
		GM.NetMgr.SendPacket(param, csNetManager.Url_Type.DTEndReinvestigation, gameObject, receiveData);
	}

	// 再捜査終了時に"次に進む"ボタンで使用
	private void sendEndReinvestigationStage(string sceneMasterId) {
		string[] param = {
			"sce_master_id",	sceneMasterId
		};
		GM.NetMgr.SendPacket(param, csNetManager.Url_Type.DTEndReinvestigationStage, gameObject, receiveData);
	}

	private void sendBuyGeneralItem(csItemInfo info) {
		string[] param = {
			"sale_id",	info.SaleId,
			"item_id",	info.ItemId,
			"cnt",		"1"
		};
		// Buy and use also pass receiveErrorData, which the info and end requests do not.
		GM.NetMgr.SendPacket(param, csNetManager.Url_Type.ShopBuyGeneralItem, gameObject, receiveData, receiveErrorData, null);
	}

	private void sendUseARItem(string stage, int cnt) {
		string[] parameters = {
			"sce_stage_id",	stage,
			"cnt",			cnt.ToString()
		};
		GM.NetMgr.SendPacket(parameters, csNetManager.Url_Type.ShopUseARItem, this.gameObject, receiveData, receiveErrorData, null);
	}

	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		// A null or empty body returns false and changes nothing. A body that fails jsoResultCheck
		// returns true without doing anything.
		if(jsonStr == null || jsonStr.Equals(string.Empty)) {
			return false;
		}

		JSONObject resultJson = new JSONObject(jsonStr);
		if(jsoUtil.jsoResultCheck(resultJson)) {
			switch(type) {
			case csNetManager.Url_Type.ShopBuyGeneralItem:
			case csNetManager.Url_Type.ShopBuyDirectItem:
			case csNetManager.Url_Type.ShopBuyPackageItem: {
				csGameManager.jsoParsingUserItem(resultJson);

				// コイン
				int coin  = jsoUtil.jsoIntRead(resultJson, "res_data", "coin");
				int free_coin = jsoUtil.jsoIntRead(resultJson, "res_data", "free_coin");
				string message = jsoUtil.jsoStringRead(resultJson, "res_data", "paid_message");

				// The stored coin total is paid plus free coins, so 30 and 5 give 35.
				GM.GameInfo.StatusInfo.Coin = coin + free_coin;
				csGameManager.SendEvent("kobcoinrefresh");

				string pt    = jsoUtil.jsoStringRead(resultJson, "res_data", "pt");
				string level = jsoUtil.jsoStringRead(resultJson, "res_data", "level");

				// pt and level may be missing from the buy response, and empty values leave
				// KitaPoint and Level unchanged.
				if(!string.IsNullOrEmpty(pt)) {
					GM.GameInfo.StatusInfo.KitaPoint = csAssistFunc.ToInt(pt);
				}
				if(!string.IsNullOrEmpty(level)) {
					GM.GameInfo.StatusInfo.Level = csAssistFunc.ToInt(level);
				}

				string hp      = jsoUtil.jsoStringRead(resultJson, "res_data", "hp");
				string time    = jsoUtil.jsoStringRead(resultJson, "res_data", "ticket_update_time");
				string maxTime = jsoUtil.jsoStringRead(resultJson, "res_data", "ticket_update_max_time");
				GM.GameInfo.StatusInfo.HP					= csAssistFunc.ToInt(hp);
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = time;
				GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = maxTime;

				// With a pending card the bought item is used at once with a count of 1. Otherwise
				// the paid_message is shown, or the SH000019 string when that message is empty.
				if(_directMoveNextSceneData != null) {
					sendUseARItem(_StageNo, 1);
				}
				else {
					if(string.IsNullOrEmpty(message)) message = csGameManager.GetString("SH000019");
					csPopup.showPopupOK(string.Empty, string.Empty, message, null, null);
				}
				}
				break;
			case csNetManager.Url_Type.ShopUseARItem:
				// ユーザーの道具情報
				csGameManager.jsoParsingUserItem(resultJson);
				// 制限回数
				_curLimitNum = jsoUtil.jsoIntRead(resultJson, "res_data", "limit");

				// After the new limit is stored, a pending card has its scene started.
				if(_directMoveNextSceneData != null) {
					sendEndReinvestigation(_directMoveNextSceneData.SceMasterId);
				}
				break;
			case csNetManager.Url_Type.DTGetReinvestigationInfo: {
				string hp      = jsoUtil.jsoStringRead(resultJson, "res_data", "hp");
				GM.GameInfo.StatusInfo.HP = csAssistFunc.ToInt(hp);
				
				string time    = jsoUtil.jsoStringRead(resultJson, "res_data", "ticket_update_time");
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = time;
				
				string maxTime = jsoUtil.jsoStringRead(resultJson, "res_data", "ticket_update_max_time");
				GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = maxTime;

				// "ナビ"の画像を設定する
				string charimg   = jsoUtil.jsoStringRead(resultJson, "res_data", "agent_img");			// 画像のpath
				// The agent image name gets the same THUMB/ prefix as the card thumbnails.
				_texChar.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + charimg);
				_texChar.MakePixelPerfect();

				// タイプライターエフェクト
				string fTxt = jsoUtil.jsoStringRead(resultJson, "res_data", "agent_line");
				
				// Speed codes, color codes and the @d:@, @b:@ and @/b:@ markers are stripped, so
				// the typewriter and the measuring label get the same plain text.
				string redStr = fTxt;
				redStr = csUIVerticalLabelSpriteFixer.strSubSpeedCode(redStr);
				redStr = csUIVerticalLabelSpriteFixer.strSubColorCode(redStr);
				redStr = redStr.Replace("@d:@", string.Empty);
				redStr = redStr.Replace("@b:@", string.Empty);
				redStr = redStr.Replace("@/b:@", string.Empty);

				
				_labelForCheck.text = redStr;
				_typeEffect.SetText(redStr, 0);
				_typeEffect.charsPerSecond = 30;

				// _labelForCheck is set to width 146 to measure the printed text. The normal
				// label's offset is minus half of 146 plus the printed width, so a printed width
				// of 54 gives -(146 + 54) / 2 = -100.
				int labelRemainWidth = 146;
				_labelForCheck.width = labelRemainWidth;
				Vector2 printedSize = _labelForCheck.printedSize;
				_labelNormal._offsetDrawPosX = -Mathf.Lerp(labelRemainWidth + printedSize.x, 0f, 0.5f);



				_textureFukidashi.alpha = 1f;
				_objectBtnNext.SetActive(true);


				// 持っているルーペ数
				_curLimitNum = jsoUtil.jsoIntRead(resultJson, "res_data", "limit");
				// _curLeftNum restarts at zero and then counts each suspect whose status is not
				// "Y".
				_curLeftNum  = 0;
				// 再捜査閲覧回数
				_curNumCnt = jsoUtil.jsoIntRead(resultJson, "res_data", "reinvestigation_read_cnt");
				// 次のsceID
				_nextSceMasterId = jsoUtil.jsoStringRead(resultJson, "res_data", "next_sce_master_id");
				// 次のステージを開始させるのに必要なHP
				_needNextHp = jsoUtil.jsoIntRead(resultJson, "res_data", "next_consume_hp");
					
				_listItems.Clear();
				
				// suspect_cnt decides how many suspect entries are read by index. Each entry
				// becomes one card and counts as read only when its status equals "Y".
				_limitNum = jsoUtil.jsoIntRead(resultJson, "res_data", "suspect_cnt");
				for(int i = 0; i < _limitNum; i++) {
					string charNo         = jsoUtil.jsoStringRead(resultJson, "res_data", "suspect", i, "char_no");					// キャラ番号
					string sceMasterId    = jsoUtil.jsoStringRead(resultJson, "res_data", "suspect", i, "sce_master_id");		// sceID
					string cardImg        = jsoUtil.jsoStringRead(resultJson, "res_data", "suspect", i, "card_img");			// カード画像
					string status         = jsoUtil.jsoStringRead(resultJson, "res_data", "suspect", i, "status");				// 開放済みか未読か("N"、"Y")
					int consumeHP         = jsoUtil.jsoIntRead   (resultJson, "res_data", "suspect", i, "consume_hp");			// 必要HP

					bool bStatus = status.Equals("Y");
					ReinvestigationData data = new ReinvestigationData(charNo, sceMasterId, cardImg, bStatus, consumeHP);
					addItem(data);

					if(!bStatus) {
						_curLeftNum++;
					}
				}

				// The scroll is reset after every card has been added, so it starts at the
				// beginning of the new list.
				_scrollView.ResetPosition();

				StartCoroutine(CheckReinvestigationZeroTutorial());
				}
				break;

			case csNetManager.Url_Type.DTEndReinvestigation:
			case csNetManager.Url_Type.DTEndReinvestigationStage: {
				string hp      = jsoUtil.jsoStringRead(resultJson, "res_data", "hp");
				GM.GameInfo.StatusInfo.HP = csAssistFunc.ToInt(hp);
				
				string time    = jsoUtil.jsoStringRead(resultJson, "res_data", "ticket_update_time");
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = time;
				
				string maxTime = jsoUtil.jsoStringRead(resultJson, "res_data", "ticket_update_max_time");
				GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = maxTime;

				int pt        = jsoUtil.jsoIntRead(resultJson, "res_data", "pt");		// PT
				int level     = jsoUtil.jsoIntRead(resultJson, "res_data", "level");	// レベル

				GM.GameInfo.StatusInfo.KitaPoint    = pt;
				GM.GameInfo.StatusInfo.Level        = level;

				string _newCoin = jsoUtil.jsoStringRead(resultJson, "res_data", "coin");		// コイン
				string _freeCoin = jsoUtil.jsoStringRead(resultJson, "res_data", "free_coin");	// フリーコイン
				GM.GameInfo.StatusInfo.Coin = csAssistFunc.ToInt(_newCoin) + csAssistFunc.ToInt(_freeCoin);

				// CurrentStoryInfo is read only after jsoParsingSenarioDefaultInfo has handled
				// this response, and its stage number and needed HP are then passed to
				// moveToStory.
				csGameManager.jsoParsingSenarioDefaultInfo(resultJson);

				string seasonRouteStageNo = GM.GameInfo.CurrentStoryInfo.SeasonRouteStageNo;
				int needHP = GM.GameInfo.CurrentStoryInfo.NeedHPTicket;

				GameHandlerDetect.moveToStory(seasonRouteStageNo, needHP, false, false, false, 0, null);

				}
				break;
			}
		}
		return true;
	}

	/// <summary>
	/// Any buy or use error drops the pending card and shows res_message in an OK popup. An empty
	/// body returns false.
	/// </summary>
	private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr) {
		if(string.IsNullOrEmpty(jsonStr)) {
			return false;
		}
		JSONObject resultJson = new JSONObject(jsonStr);
		string message = jsoUtil.jsoStringRead(resultJson, "res_message");
		_directMoveNextSceneData = null;
		csPopup.showPopupOK(string.Empty, string.Empty, message, null, string.Empty);

		return true;
	}
}
