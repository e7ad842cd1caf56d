/*
 * Base for story display objects: it holds a draw priority, a DB column name, the previously shown
 * sprite data and fade settings. Depth and alpha handling are left to subclasses through virtual
 * hooks. The Translate property finds or adds a csStoryTranslate on the same object and routes
 * that component's alpha updates to updateForcingAlpha. PlayTranslate uses that component to run
 * the translation named by TranslateName.
 */
using System;
using UnityEngine;


public class csStoryViewObjBase : MonoBehaviour
{
    private const float kTimeAlphaAnimation = 0.5f;
    protected csObjGotoBlur _blur;                   //!< Gotoブラー
    [SerializeField]
    private int _priority;                                      //!< 表示優先順位（高いのほど手前です）
    /// <summary> 表示優先順位 </summary>
    public int Priority { get { return this._priority; } }

    [SerializeField]
    private string _dbColumnName;                               //!< DBのカラム名
    /// <summary> DBのカラム名プロパティ</summary>
    public string DBColumnName {
        get { return _dbColumnName; }
        set { _dbColumnName = value; }
    }

    protected SceneData.SpriteData _prevSpriteData;                           //!< 直前のスプライトデータ
    /// <summary> 直前のスプライトデータ取得、設定 </summary>
    public SceneData.SpriteData PrevSpriteData{
        get{ return _prevSpriteData; }
        set{ _prevSpriteData = value; }
    }

    //! 選択の演出フラグ
    [SerializeField] protected bool _isAlphaAnimation;

    /// <summary> フェードの再生速度 </summary>
    protected float _timeAlphaAnimation = kTimeAlphaAnimation;
    public float TimeAlphaAnimation {
        get {
            return _timeAlphaAnimation;
        }
        set {
            // Negative values fall back to the 0.5 second default; zero is kept.
            if( value < 0 ) {
                _timeAlphaAnimation = kTimeAlphaAnimation;
            } else {
                _timeAlphaAnimation = value;
            }
        }
    }

    /// <summary> ブラー </summary>
    public csObjGotoBlur Blur {
        get {
            return _blur;
        }
    }

    [SerializeField] protected bool _isHide = true;
    public bool IsHide{ get{ return _isHide; } }

    /// <summary>選択の演出フラグプロパティ </summary>
    public bool IsAlphaAnimation
    {
        get { return this._isAlphaAnimation; }
        set {
            // Turning the effect off snaps alpha to its resting value: 0 when hidden, 1 when
            // shown.
            if( !value ) {
                if( this.IsHide ) {
                    this.updateAlpha(0);
                } else {
                    this.updateAlpha(1);
                }
            }
            this._isAlphaAnimation = value;
        }
    }
    private csStoryTranslate _translate;
    //! 変換要素
    public csStoryTranslate Translate
    {
        get
        {
            // The component is found or added only once, and updateForcingAlpha is subscribed only
            // at that moment, so repeated access adds no duplicate handlers.
            if (_translate == null)
            {
                _translate = this.gameObject.GetComponent<csStoryTranslate>();
                if(_translate == null)
                {
                    _translate = this.gameObject.AddComponent<csStoryTranslate>();
                }
                _translate.evUpdateAlpha += updateForcingAlpha;
            }
            return _translate;
        }
    }

    private void HandleevUpdateAlpha( Vector2 scale )
    {
    }

    //! <summary> 変換キー </summary>
    [SerializeField] protected string _translateName;
    public string TranslateName{ get{ return _translateName; } set{ _translateName = value; } }

    //! <summary> カット前データ </summary>
    [SerializeField] protected string _prevOrgData = string.Empty;
    public string PrevOrgData{ get { return _prevOrgData; } set{ _prevOrgData = value; } }

    public bool isSameToPrevSpriteData( SceneData.SpriteData data )
    {
        // True only when data is non-empty, a previous sprite exists, and Org, both image file
        // names and shader all match.
        return !data.IsNullOrEmpty() && this.PrevSpriteData != null 
            && this.PrevSpriteData.Org.Equals(data.Org)
            && this.PrevSpriteData.rearImgFilename.Equals(data.rearImgFilename)
            && this.PrevSpriteData.frontImgFilename.Equals(data.frontImgFilename)
            && this.PrevSpriteData.shader.Equals(data.shader);
    }

    /// <summary>
    /// Empty hooks for subclasses; updateForcingAlpha receives every alpha the translate component
    /// computes.
    /// </summary>
    public virtual void setDepth( int depth ) {}
    public virtual void updateForcingAlpha( float val ) {}
    protected virtual void updateAlpha( float val ) {}
    public void PlayTranslate() {
        // The first call creates the component if needed; the keys "Stop" and "Reset" and empty
        // names are handled by Play(string).
        this.Translate.Play( this.TranslateName );
    }
}
