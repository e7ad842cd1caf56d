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

	public static void chargeFree(Action<SocialTypes> ok, Action failed)
	{
		throw new NotImplementedException("shares on a social network, then MyShareCharge gives free HP: ok(the network) or failed");
	}

	public static void repairHp(bool isConfirm, Action onRepaired, Action onShop)
	{
		throw new NotImplementedException("buys the missing HP with coins (ShopBuyDirectItem) then onRepaired, or onShop when coins are short");
	}
}
