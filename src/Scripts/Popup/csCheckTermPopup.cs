/*
 * Terms-of-use consent popup. The OK button closes it only once the check toggle has been turned
 * on, and closing raises evClosedPopup for the caller.
 */
using UnityEngine;

public class csCheckTermPopup : csPopupComponentBase
{
    #region 変数

    [SerializeField] private UIToggle   _toggleCheck;

    /// <summary>
    /// Mirrors the toggle, but only when OnToggleCheck runs, so it starts false whatever the toggle
    /// shows.
    /// </summary>
    bool _isCheckOK = false;
    #endregion

    #region 生成

    public csCheckTermPopup () { }

    // -----------------------------------------------
    public static csCheckTermPopup  createFromFrefab(){

        // Loads the CheckTermPopup prefab from the Common group under the main root through a
        // shared helper.
        csCheckTermPopup pop = csAssistFunc.LoadTargetProjectPrefab<csCheckTermPopup>(C.MAINROOT(),"Common","CheckTermPopup");
        return pop;
    }

    // ---------------------------------
    protected override void Awake(){

        base.Awake();
    }


    #endregion

    #region delegate
    public delegate void ClosedPopup();
    public event ClosedPopup evClosedPopup;

    #endregion
    #region ボタン処理
    // ---------------------------------
    public void OnToggleCheck(){
        if( _toggleCheck == null)
        {
            return;
        }
        _isCheckOK =  _toggleCheck.value;
    }

    // ---------------------------------
    /// <summary> OKボタン押下</summary>
    public void OnOK(){
        
        // While unchecked, an OK-type notice is shown and the popup stays open without raising the
        // event.
        if( !_isCheckOK)
        {
            csPopup.showPopup(ePOPUP_TYPE.OK, csGameManager.GetString("CM000010"), csGameManager.GetString("CM000015"));
            return;
        }
        if( evClosedPopup != null)
        {
            evClosedPopup();
        }

        OnBack();
    }
    // ---------------------------------
    /// <summary> 利用規約ボタン押下 </summary>
    public void OnShowTerm()
    {
        // Only opens the terms view; the consent state is left untouched.
        csWebView.ShowTerms();
    }
    #endregion

}
