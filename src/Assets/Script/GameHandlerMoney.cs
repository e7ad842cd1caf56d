using System;

/// <summary>
/// Money stories: HP check, HP charges and the move to a story.
/// </summary>
public static class GameHandlerMoney
{
	/// <summary>
	/// As GameHandlerDetect.useTicket.
	/// </summary>
	public static bool useTicket(int needHp, int hp, bool autoUse, int coin, Action ok, Action usedTicket, Action cantBack)
	{
		return GameHandlerDetect.useTicket(needHp, hp, autoUse, coin, false, ok, usedTicket, cantBack);
	}

	/// <summary>
	/// To LOAD_STORY, with the ready page data of the scene.
	/// </summary>
	public static void moveNextStory(csGameManager.SceneState prev, StoryType storyType, string sceMasterId, csReadyStorySwapData readyData, int needHp)
	{
		csLoadStorySwapData data = new csLoadStorySwapData(prev, (byte)storyType, 0, sceMasterId);
		data.MoneyReadySwapData = readyData;
		data.setUseTicketFlag(false, needHp);
		C.GM().MoveScene(csGameManager.SceneState.LOAD_STORY, data);
	}

	/// <summary>
	/// Shares the game on a social network, then MyShareCharge gives the free HP: ok(the network), or failed.
	/// </summary>
	public static void chargeFree(Action<SocialTypes> ok, Action failed)
	{
		csPlatformSharePlugin.share(csGameManager.GetString("HP000010"), delegate(SocialTypes socialType) {
			string[] param = { "social_type", socialType.ToString() };
			C.GM().NetMgr.SendPacket(param, csNetManager.Url_Type.MyShareCharge, C.GM().gameObject, delegate(csNetManager.Url_Type type, string jsonStr) {
				if (string.IsNullOrEmpty(jsonStr))
				{
					return false;
				}
				JSONObject jso = new JSONObject(jsonStr);
				if (!jsoUtil.jsoResultCheck(jso))
				{
					failed();
					return true;
				}
				StatusInfo status = C.GM().GameInfo.StatusInfo;
				status.HP = jsoUtil.jsoIntRead(jso, "res_data", "hp");
				status.NextHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
				status.FullHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");
				ok(socialType);
				return true;
			});
		}, failed);
	}

	/// <summary>
	/// Buys the HP missing to the full 5 with coins as useTicket does, then onRepaired; onShop when coins are short.
	/// isConfirm asks first, as the HP charge from the shop (HP000003, HP000004) and the ready page's shop move (CM000065) do.
	/// </summary>
	public static void repairHp(bool isConfirm, Action onRepaired, Action onShop)
	{
		StatusInfo status = C.GM().GameInfo.StatusInfo;
		int cnt = 5 - status.HP;
		bool isShort = status.Coin < cnt;
		Action repair = isShort ? onShop : delegate() {
			GameHandlerDetect.useTicket(5, status.HP, true, status.Coin, false, onRepaired, onRepaired, null);
		};
		if (!isConfirm || cnt <= 0)
		{
			repair();
			return;
		}
		string message = isShort ? csGameManager.GetString("CM000065") : csGameManager.GetString("HP000004").Replace("@d1", status.Coin.ToString())
			.Replace("@d2", (status.Coin - cnt).ToString()).Replace("@d3", status.HP.ToString()).Replace("@d4", "5");
		csPopup.showFitPopupYESNO(string.Empty, isShort ? string.Empty : csGameManager.GetString("HP000003"), message, delegate(string key) {
			repair();
		}, delegate(string key) {
		}, isShort ? csGameManager.GetString("CM000058") : null, null);
	}
}
