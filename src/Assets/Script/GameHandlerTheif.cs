using System;

/// <summary>
/// Thief stories: HP check before a scene and the moves to it.
/// </summary>
public static class GameHandlerTheif
{
	/// <summary>
	/// As GameHandlerDetect.useTicket; short of HP and not bought: doMoveShop.
	/// </summary>
	public static void useTicket(int needHp, int hp, bool autoUse, int coin, Action doAddTicket, Action doChangeTicket, Action doMoveShop, Action cantBack = null)
	{
		if (!GameHandlerDetect.useTicket(needHp, hp, autoUse, coin, false, doAddTicket, doChangeTicket, cantBack))
		{
			doMoveShop();
		}
	}

	public static void moveNextStory(csGameManager.SceneState prev, StoryType storyType, string sceMasterId, int needHp)
	{
		csLoadStorySwapData data = new csLoadStorySwapData(prev, (byte)storyType, 0, sceMasterId);
		data.setUseTicketFlag(needHp > 0, needHp);
		C.GM().MoveScene(csGameManager.SceneState.LOAD_STORY, data);
	}

	public static void moveNextStory(csGameManager.SceneState prev, StoryType storyType, string sceMasterId, bool isUsedTicket, bool isNetabare)
	{
		csLoadStorySwapData data = new csLoadStorySwapData(prev, (byte)storyType, 0, sceMasterId);
		data.setData(isUsedTicket, isNetabare);
		C.GM().MoveScene(csGameManager.SceneState.LOAD_STORY, data);
	}

	/// <summary>
	/// Back to the story map.
	/// </summary>
	public static void moveToStoryScene()
	{
		C.GM().MoveSceneHome();
	}
}
