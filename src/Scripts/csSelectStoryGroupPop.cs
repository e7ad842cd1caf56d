/*
 * Lists the scene groups of the current detect story, one grid item per group. createFromFrefab
 * loads the prefab under the MainRoot-tagged object with depth 100, and Awake sets the scroll
 * panel depth to 111. Tapping an item asks for confirmation and, on yes, moves to READY_STORY with
 * that group's ID and title.
 */
using UnityEngine;

public class csSelectStoryGroupPop : csPopupComponentBase
{
    [SerializeField]
    private UIScrollView _scrollView;
    [SerializeField]
    private UIGrid _grid;


    public static csSelectStoryGroupPop createFromFrefab()
    {
        string path = "Prefabs/TopPage/SelectStoryGroupPop";
        GameObject parentObj = GameObject.FindGameObjectWithTag( "MainRoot" );
        int depth = 100;

        csSelectStoryGroupPop popup = getComponentFromPrefab( path, parentObj, depth ) as csSelectStoryGroupPop;
        return popup;
    }

    protected override void Awake()
    {
        base.Awake();

        if( _scrollView != null )
        {
            UIPanel panel = _scrollView.GetComponent<UIPanel>();
            if( panel != null )
            {
                // Set to 111, higher than the 100 passed at creation.
                panel.depth = 111;
            }
            else
            {
                Debug.Log( "scroll panel no have uipanel" );
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        if( _scrollView != null )
        {
            // The position is reset both before and after the items are added.
            _scrollView.ResetPosition();
        }

        StoryInfoDetect storyInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoDetect>();

        foreach( StoryInfoDetect.SceneGroupInfo groupInfo in storyInfo.ListGroup )
        {
            addItems( groupInfo );
        }

        _scrollView.ResetPosition();
    }

    private void addItems( StoryInfoDetect.SceneGroupInfo groupInfo )
    {
        string path = "Prefabs/TopPage/StoryGroupItem";
        GameObject itemObj = csAssistFunc.LoadResObj( this.gameObject, path );

        _grid.AddChild( itemObj.transform, false );

        csStoryGroupItem item = itemObj.GetComponent<csStoryGroupItem>();
        // The handler is subscribed before Init, and the item's own Start later shows the stored
        // title.
        item.evTouchItem += evTouchSioriItem;
        item.Init( groupInfo );
    }

    private void evTouchSioriItem( StoryInfoDetect.SceneGroupInfo data )
    {
        string title = data.Title;
        string message = title;
        // The swap data returns to TOPPAGE and carries the chosen group's ID and title.
        csReadyStorySwapData swapData = new csReadyStorySwapData( csGameManager.SceneState.TOPPAGE, 0, 0 );
        swapData.DetectData.setData( data.GroupId, title );

        // The title doubles as the message. Only the yes callback changes scene, and the no
        // callback is null.
        csPopup.showPopupYESNO( string.Empty, string.Empty, message, delegate( string key )
        {
            GM.MoveScene( csGameManager.SceneState.READY_STORY, swapData );
        }, null, csGameManager.GetLocalString( "TE000004" ), csGameManager.GetLocalString( "TE000005" ) );
    }
}
