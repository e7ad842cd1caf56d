/*
 * One scene group entry in the group list. Init stores the group before Start shows its title, and
 * OnMoveStory passes the stored group to any evTouchItem subscriber.
 */
using UnityEngine;

public class csStoryGroupItem : MonoBehaviour
{
    public delegate void TouchItem( StoryInfoDetect.SceneGroupInfo data );
    public event TouchItem evTouchItem;

    [SerializeField]
    private UILabel _labelTitle;

    private StoryInfoDetect.SceneGroupInfo _groupInfo;

    private void Start()
    {
        if( _groupInfo != null )
        {
            _labelTitle.text = _groupInfo.Title;
        }
    }

    public void Init( StoryInfoDetect.SceneGroupInfo info )
    {
        _groupInfo = info;
    }

    public void OnMoveStory()
    {
        // A tap with no subscriber is ignored.
        if( evTouchItem != null )
        {
            evTouchItem( _groupInfo );
        }
    }
}
