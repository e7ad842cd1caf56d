/*
 * Sets up the story map scene in three steps. Awake reads the swap data and opens at most one
 * overlay; the money advice is checked first, so it wins when both kinds of swap data are present.
 * Start asks the server for the map's user state. Its reply replaces _goodStageIds, which the
 * profile button later passes on, and rebuilds the current detect story's group list.
 */
using UnityEngine;
using System.Collections.Generic;

// The StoryMap scene: its page is the detect field map; the swap data may ask for the money advice or a thief
// side-story list over it. The map's user state (MyGetMapUserState) gives the cleared stages and the story groups.
public class csStoryMap : csSceneBase
{
	private List<string> _goodStageIds = new List<string>();

	protected override void Awake()
	{
		base.Awake();

		// GM is null when base.Awake found no GameManager and left for the scene that creates it,
		// so no further setup is done here.
		if(GM==null) return;

		csStoryMapMoneySwapData moneyData = GM.CheckSwapData<csStoryMapMoneySwapData>();
		csStoryMapKaitouSwapData kaitouData = GM.CheckSwapData<csStoryMapKaitouSwapData>();

		// The advice opens only for the Advice init type and only when clear data exists;
		// otherwise the thief sublist is checked next.
		if( moneyData != null && moneyData.SceneInitType == (byte)csStoryMapMoneySwapData.SceneType.Advice && moneyData.ClearInfoData.isHaveClearData )
		{
			csStoryMapMoneyAdvice.createInstanceFromPrefab().Init( moneyData.ClearInfoData );
		}
		else if( kaitouData != null && !string.IsNullOrEmpty( kaitouData.GroupId ) )
		{
			csAssistFunc.LoadTargetProjectPrefab<csStoryMapKaitouSubListPage>( C.MAINROOT(), "StoryMap", "StoryMapKaitouSubListPage" );
		}
	}

	protected override void Start()
	{
		base.Start();
		if(GM==null) return;
		// The request sends no parameters; the reply is handled by receiveData.
		GM.NetMgr.SendPacket( new string[0], csNetManager.Url_Type.MyGetMapUserState, gameObject, receiveData );
	}

	public void OnShowProfile()
	{
		// Until the map state reply arrives, this list is empty.
		csStoryMapDetectProfile.showProfile( _goodStageIds );
	}

	public void OnSelectStoryGroup()
	{
		csSelectStoryGroupPop.createFromFrefab();
	}

	public void OnMoveShop()
	{
		// Opens the shop on the Gem tab and records STORY_MAP as the scene to return to.
		GM.MoveScene( csGameManager.SceneState.SHOP, new csSceneSwapData( csGameManager.SceneState.STORY_MAP, (byte)csShop.ShopPageTab.Gem, 0 ) );
	}

	// good_stage_ids "id:id:..."; group_cnt, group_list[i].{group_id, title}
	private bool receiveData( csNetManager.Url_Type type, string jsonStr )
	{
		JSONObject jso = new JSONObject( jsonStr );
		if( !jsoUtil.jsoResultCheck( jso ) )
		{
			// A failed result keeps the previous stage ids and groups unchanged.
			return true;
		}

		// Empty pieces are dropped, so "s1::s2:" gives ["s1", "s2"].
		_goodStageIds = new List<string>( jsoUtil.jsoStringRead( jso, "res_data", "good_stage_ids" ).Split( new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries ) );

		StoryInfoDetect storyInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
		// Cleared first so a repeated reply replaces the groups instead of adding duplicates.
		storyInfo.ListGroup.Clear();
		int cnt = jsoUtil.jsoIntRead( jso, "res_data", "group_cnt" );
		for( int i = 0; i < cnt; i++ )
		{
			StoryInfoDetect.SceneGroupInfo group = new StoryInfoDetect.SceneGroupInfo();
			group.GroupId = jsoUtil.jsoStringRead( jso, "res_data", "group_list", i, "group_id" );
			group.Title = jsoUtil.jsoStringRead( jso, "res_data", "group_list", i, "title" );
			storyInfo.ListGroup.Add( group );
		}
		return true;
	}
}
