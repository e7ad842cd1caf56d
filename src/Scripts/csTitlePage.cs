/*
 * Title screen buttons. Shop moves to SHOP with swap data that returns to TITLE. Story loads the
 * main story of the current story's master ID through LOAD_STORY, returning to TOPPAGE. Album and
 * option do nothing.
 */
using UnityEngine;

public class csTitlePage : csFullSCComponentBase
{
	[SerializeField]
	private UILabel[] _labels;

	[SerializeField]
	private bool aaaaa;

	[SerializeField]
	private Vector3 vvvv;

	protected override void Awake()
	{
		base.Awake();
	}



	//------------------------------------

	public void OnMoveShop()
	{
		GM.MoveScene( csGameManager.SceneState.SHOP , new csSceneSwapData (csGameManager.SceneState.TITLE, 0, 0) );
	}

	public void OnMoveAlbum()
	{

	}

	public void OnMoveOption()
	{

	}

	public void OnMoveStory()
	{
		string sceMasterId = GM.GameInfo.CurrentStoryInfo.SceMasterId;
		// The story type is cast to byte to fit the swap data constructor.
		csLoadStorySwapData swapData = new csLoadStorySwapData( csGameManager.SceneState.TOPPAGE, (byte)StoryType.MAINSTORY, 0, sceMasterId );
		GM.MoveScene( csGameManager.SceneState.LOAD_STORY, swapData );
	}
}
