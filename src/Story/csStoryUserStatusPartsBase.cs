/*
 * Base for status parts: in Awake it finds the csStoryUserStatusView on the immediate parent
 * object and exposes it to subclasses as Parent.
 */
using UnityEngine;


public class csStoryUserStatusPartsBase : MonoBehaviour
{

#region 変数
    //! csView
    private csStoryUserStatusView _parent;
    //! csView
    protected csStoryUserStatusView Parent { get { return _parent; } }

#endregion // 変数

#region MonoBehaviour
//-------------------------------------------------------------------------------
    void Awake()
    {
        _parent = this.gameObject.transform.parent.gameObject.GetComponent<csStoryUserStatusView>();
    }
#endregion // MonoBehaviour
}
