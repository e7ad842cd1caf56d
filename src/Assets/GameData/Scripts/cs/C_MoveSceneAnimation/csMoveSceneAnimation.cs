/*
 * Plays a full-screen scene transition by loading a prefab under the object tagged "MainRoot" and
 * giving its panel a depth above every active panel. It then tweens a value between 0 and 1. Each
 * static FadeIn/FadeOut pair picks an animation type and its setup. getInstance creates the object
 * and records it in `current`, and startAnimation hands the tween to iTweenManager, which calls
 * evUpdate by name on each step and evEnd at completion. FadeIn runs reversed (1 to 0) and
 * destroys itself when finished; a FadeOut instance stays until Remove is called.
 */
using UnityEngine;

public class csMoveSceneAnimation : MonoBehaviour
{
    [SerializeField]
    private GameObject _objSprites = null;

    [SerializeField]
    private UIPanel _panel = null;

    [SerializeField]
    private UISprite _spriteSilhouette = null;
    [SerializeField]
    private UISprite _spriteCenter = null;

	public float delay = 0f;	// How long to wait until the tween begins
	/// <summary>
	/// Tween length in seconds; AnimationLateAlpha overwrites it with 0.9 and AnimationAlpha with
	/// 0.25.
	/// </summary>
	public float duration = 0.4f;
	public iTween.EaseType easeType = iTween.EaseType.linear;	// The shape of the easing curve applied to the animation
	/// <summary>
	/// Used in place of easeType when the run is reversed, which is every FadeIn call.
	/// </summary>
	public iTween.EaseType reverseEaseType = iTween.EaseType.linear;	// The shape of the easing curve applied to the animation

    private enum AnimationTypes
    {
        Alpha,
        Star,
        Triangle,
        Square,
    }

    /// <summary>
    /// Set by startAnimation; evUpdate reads it on every tween step to choose between fading the
    /// panel and scaling the sprites.
    /// </summary>
    private AnimationTypes _animationType;
    /// <summary>
    /// True for FadeIn runs; evEnd destroys the object only when this is set.
    /// </summary>
    private bool _isReverse = false;
    /// <summary>
    /// Scale bounds for the shape animations: tween value 0 maps to 52 and value 1 maps to 0.1.
    /// </summary>
    private const float kSTART_SCALE = 52f;
    private const float kEND_SCALE = 0.1f;

    public delegate void MoveSceneAnimationEnd(csMoveSceneAnimation anim);
    /// <summary>
    /// Raised once from evEnd and cleared in OnDestroy.
    /// </summary>
    public event MoveSceneAnimationEnd evMoveSceneAnimationEnd;

    /// <summary>
    /// Points to the newest instance made by getInstance and is reset to null when an instance's
    /// tween finishes.
    /// </summary>
    public static csMoveSceneAnimation current = null;

    public static csMoveSceneAnimation FadeInLateAlpha(MoveSceneAnimationEnd callBack = null)
    {
        return AnimationLateAlpha(true, callBack);
    }

    public static csMoveSceneAnimation FadeOutLateAlpha(MoveSceneAnimationEnd callBack = null)
    {
        return AnimationLateAlpha(false, callBack);
    }

    private static csMoveSceneAnimation AnimationLateAlpha(bool isReverse, MoveSceneAnimationEnd callBack = null)
    {
        csMoveSceneAnimation moveSceneAnimation = getInstance(callBack);
        // The late variant runs 0.9 s after a 0.2 s delay. Silhouette alpha 0 with center alpha 1
        // leaves the center sprite as the only one shown while the whole panel alpha changes.
        moveSceneAnimation.duration = 0.9f;
        moveSceneAnimation.delay = 0.2f;
        moveSceneAnimation._spriteSilhouette.alpha = 0f;
        moveSceneAnimation._spriteCenter.alpha = 1.0f;
        moveSceneAnimation.startAnimation(isReverse, AnimationTypes.Alpha);
        return moveSceneAnimation;
    }

    public static csMoveSceneAnimation FadeInAlpha(MoveSceneAnimationEnd callBack = null)
    {
        return AnimationAlpha(true, callBack);
    }

    public static csMoveSceneAnimation FadeOutAlpha(MoveSceneAnimationEnd callBack = null)
    {
        return AnimationAlpha(false, callBack);
    }

    private static csMoveSceneAnimation AnimationAlpha(bool isReverse, MoveSceneAnimationEnd callBack = null)
    {
        csMoveSceneAnimation moveSceneAnimation = getInstance(callBack);
        moveSceneAnimation.duration = 0.25f;
        moveSceneAnimation._spriteSilhouette.alpha = 0f;
        moveSceneAnimation._spriteCenter.alpha = 1.0f;
        moveSceneAnimation.startAnimation(isReverse, AnimationTypes.Alpha);
        return moveSceneAnimation;
    }


    public static csMoveSceneAnimation FadeInSquare(MoveSceneAnimationEnd callBack = null)
    {
        return AnimationSquare(true, callBack);
    }

    public static csMoveSceneAnimation FadeOutSquare(MoveSceneAnimationEnd callBack = null)
    {
        return AnimationSquare(false, callBack);
    }

    private static csMoveSceneAnimation AnimationSquare(bool isReverse, MoveSceneAnimationEnd callBack = null)
    {
        csMoveSceneAnimation moveSceneAnimation = getInstance(callBack);
        // The square shape hides the silhouette sprite, so only the remaining sprites under
        // _objSprites are scaled.
        moveSceneAnimation._spriteSilhouette.gameObject.SetActive(false);
        moveSceneAnimation.startAnimation(isReverse, AnimationTypes.Square);
        return moveSceneAnimation;
    }

    public static csMoveSceneAnimation FadeInStar(MoveSceneAnimationEnd callBack = null)
    {
        return AnimationStar(true, callBack);
    }

    public static csMoveSceneAnimation FadeOutStar(MoveSceneAnimationEnd callBack = null)
    {
        return AnimationStar(false, callBack);
    }

    private static csMoveSceneAnimation AnimationStar(bool isReverse, MoveSceneAnimationEnd callBack = null)
    {
        csMoveSceneAnimation moveSceneAnimation = getInstance(callBack);
        // The star and triangle variants only swap the silhouette's atlas sprite; the scaling in
        // evUpdate is shared with the square.
        moveSceneAnimation._spriteSilhouette.spriteName = "mask_star";
        moveSceneAnimation.startAnimation(isReverse, AnimationTypes.Star);
        return moveSceneAnimation;
    }

    public static csMoveSceneAnimation FadeInTriangle(MoveSceneAnimationEnd callBack = null)
    {
        return AnimationTriangle(true, callBack);
    }

    public static csMoveSceneAnimation FadeOutTriangle(MoveSceneAnimationEnd callBack = null)
    {
        return AnimationTriangle(false, callBack);
    }

    private static csMoveSceneAnimation AnimationTriangle(bool isReverse, MoveSceneAnimationEnd callBack = null)
    {
        csMoveSceneAnimation moveSceneAnimation = getInstance(callBack);
        moveSceneAnimation._spriteSilhouette.spriteName = "MoveSceneAnimationBG";
        moveSceneAnimation.startAnimation(isReverse, AnimationTypes.Triangle);
        return moveSceneAnimation;
    }


    private static csMoveSceneAnimation getInstance(MoveSceneAnimationEnd callBack = null)
    {
        GameObject root = GameObject.FindWithTag("MainRoot");
        var resName = "Project/Detect/Prefabs/Common/MoveSceneAnimation";
        // Loads the prefab by Resources path and instantiates it as a child of the root.
        var ret = NGUITools.AddChild(root, Resources.Load(resName) as GameObject).GetComponent<csMoveSceneAnimation>();
        // One above the current highest depth. With active panels at depths 3, 10 and 7 this
        // becomes 11, so the transition draws over all of them.
        ret._panel.depth = csMoveSceneAnimation.getForegroundDepth() + 1;
        if (callBack != null)
        {
            ret.evMoveSceneAnimationEnd += callBack;
        }

        current = ret;
        return ret;
    }

    /// <summary>
    /// Returns the highest depth among active NGUI panels, or 0 when there are none or all depths
    /// are negative.
    /// </summary>
    protected static int getForegroundDepth()
    {
        UIPanel[] panels = NGUITools.FindActive<UIPanel>();
        int maxDepth = 0;
        foreach (UIPanel panel in panels)
        {
            if (panel.depth > maxDepth)
            {
                maxDepth = panel.depth;
            }
        }
        return maxDepth;
    }

    void OnDestroy()
    {
        this.evMoveSceneAnimationEnd = null;
    }

    void startAnimation(bool isReverse, AnimationTypes animationType)
    {
        this._isReverse = isReverse;
        this._animationType = animationType;

        // Forward runs go 0 to 1 with easeType; reversed runs go 1 to 0 with reverseEaseType.
        var ease = this.easeType;
        var from = 0f;
        var to = 1f;
        if (isReverse)
        {
            ease = this.reverseEaseType;
            from = 1f;
            to = 0f;
        }

        // The tween sends its interpolated value to evUpdate and calls evEnd once at the end;
        // LoopType.none means a single pass.
        iTweenManager.PlayWithHashTable(from, to, this.duration, this.delay, "evUpdate", ease.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
        // Applies the start state immediately, so the first frame and the delay period show it
        // rather than the prefab's own values.
        evUpdate(from);
    }

    void evUpdate(float v)
    {
        switch (_animationType)
        {
            case AnimationTypes.Alpha:
                // Trace: v = 0 gives 0.001 and v = 1 gives 1.001, which is clamped to 1.
                _panel.alpha = Mathf.Clamp01(v + 0.001f);
                break;
            case AnimationTypes.Star:
            case AnimationTypes.Triangle:
            case AnimationTypes.Square:
                {
                    // The center sprite shows only when v is exactly 1: at the end of a FadeOut,
                    // or at the start of a FadeIn.
                    _spriteCenter.alpha = (v == 1f) ? 1f : 0f;
                    // Linear map from v to scale. Traces: v = 0 gives 52, v = 0.5 gives 0.1 + 51.9
                    // × 0.5 = 26.05, and v = 1 gives 0.1. FadeOut therefore shrinks from 52 to
                    // 0.1, and FadeIn grows back.
                    var scale = kEND_SCALE + (kSTART_SCALE - kEND_SCALE) * (1f - v);
                    csAssistFunc.ScaleformSetXAndY(_objSprites.transform, scale, scale);
                }
                break;
        }
    }

    void evEnd()
    {
        // The callback runs before `current` is cleared and before any destruction, so handlers
        // still get a live instance.
        if (this.evMoveSceneAnimationEnd != null)
            this.evMoveSceneAnimationEnd(this);
        current = null;
        if (this._isReverse)
            Remove();
    }

    public void Remove()
    {
        // FadeOut instances are not destroyed by evEnd and must be removed through this method.
        Destroy(gameObject);
    }
}
