/*
 * Second mission page variant with a test label; its initData callback accepts mission swap data
 * but does nothing with it.
 */
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

public class csMissionKaitouType2 : csFullSCComponentBase
{
    [SerializeField] private UILabel	_labelTEST;
    
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }
    
    #region コールバック
    public void initData( csMissionKaitouSwapData data )
    {
    }
    #endregion
}
