using System;

/// <summary>
/// Detective stories: HP check before a scene and the move to it.
/// </summary>
public static class GameHandlerDetect
{
	/// <summary>
	/// Enough HP: ok. Short of HP with AutoUseTicket (and not disableTicket) and coins enough: buys the missing HP
	/// (ShopBuyDirectItem) without the charge popup, then noPopup (back if that fails). Else false: the caller shows the charge popup.
	/// </summary>
	public static bool useTicket(int needHp, int hp, bool autoUse, int coin, bool disableTicket, Action ok, Action noPopup, Action back)
	{
		if (hp >= needHp)
		{
			ok();
			return true;
		}
		// The HP still missing, e.g. needHp 5 and hp 2 gives 3, which needs at least 3 coins.
		int cnt = needHp - hp;
		if (!autoUse || disableTicket || coin < cnt)
		{
			return false;
		}
		// The request is one flat array of alternating keys and values.
		string[] param = { "item_id", "10000", "cnt", cnt.ToString() };
		C.GM().NetMgr.SendPacket(param, csNetManager.Url_Type.ShopBuyDirectItem, C.GM().gameObject, delegate(csNetManager.Url_Type type, string jsonStr) {
			// An empty response returns false, and neither noPopup nor back runs.
			if (string.IsNullOrEmpty(jsonStr))
			{
				return false;
			}
			JSONObject jso = new JSONObject(jsonStr);
			if (!jsoUtil.jsoResultCheck(jso))
			{
				// back may be null, but ok and noPopup are called without a check, so callers must
				// pass them.
				if (back != null) back();
				return true;
			}
			csGameInfo gameInfo = C.GM().GameInfo;
			// The stored coin total is the paid coin plus the free coin.
			gameInfo.StatusInfo.Coin = jsoUtil.jsoIntRead(jso, "res_data", "coin") + jsoUtil.jsoIntRead(jso, "res_data", "free_coin");
			gameInfo.StatusInfo.HP = jsoUtil.jsoIntRead(jso, "res_data", "hp");
			gameInfo.StatusInfo.NextHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
			gameInfo.StatusInfo.FullHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");
			noPopup();
			return true;
		});
		// True once the request is sent, so the caller must not show the popup; the outcome
		// arrives only through noPopup or back.
		return true;
	}

	/// <summary>
	/// Checks the HP of the stage, then loads it (LOAD_STORY); short of HP shows the charge popup (cancel: onCancel).
	/// </summary>
	public static void moveToStory(string stageId, int needHp, bool isHead, bool isNetabare, bool disableTicket, int prevInitType, Action onCancel)
	{
		csGameInfo gameInfo = C.GM().GameInfo;
		// Enough HP loads with isUsedTicket false; an automatic purchase loads with true.
		bool result = useTicket(needHp, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, disableTicket, delegate() {
			moveLoadStory(stageId, needHp, isHead, isNetabare, prevInitType, false);
		}, delegate() {
			moveLoadStory(stageId, needHp, isHead, isNetabare, prevInitType, true);
		}, onCancel);
		if (result)
		{
			return;
		}
		// Every popup path except cancel calls moveToStory again, reading HP and coin afresh, so a
		// charge that still leaves HP short shows the popup again.
		csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Story, gameInfo.StatusInfo.Coin, needHp, gameInfo.AutoUseTicket, stageId, delegate() {
			if (onCancel != null) onCancel();
		}, delegate() {
			moveToStory(stageId, needHp, isHead, isNetabare, disableTicket, prevInitType, onCancel);
		}, delegate() {
			GameHandlerMoney.chargeFree(delegate(SocialTypes socialType) {
				moveToStory(stageId, needHp, isHead, isNetabare, disableTicket, prevInitType, onCancel);
			}, delegate() {
				moveToStory(stageId, needHp, isHead, isNetabare, disableTicket, prevInitType, onCancel);
			});
		});
	}

	private static void moveLoadStory(string stageId, int needHp, bool isHead, bool isNetabare, int prevInitType, bool isUsedTicket)
	{
		csGameManager gm = C.GM();
		// prevInitType is cast to byte, so values above 255 wrap.
		csLoadStorySwapData data = new csLoadStorySwapData(gm.eSceneState, (byte)StoryType.MAINSTORY, (byte)prevInitType, stageId);
		data.setDetectData(isHead);
		data.setData(isUsedTicket, isNetabare);
		data.setUseTicketFlag(isUsedTicket, needHp);
		gm.MoveSceneNoStack(csGameManager.SceneState.LOAD_STORY, data);
	}
}
