/*
 * Animates this object's local position, Z rotation, X/Y scale and the alpha of an optional
 * UIWidget from start values to end values, driven by a progress value from 0 to 1. A run is
 * described by a csStoryTranslateInfo, which comes from one of three places: Play() builds it from
 * the inspector fields, Play(string) fetches it by key, or a caller passes it straight to
 * DoTranslate. DoTranslate stores each channel as a start value plus a difference, remembers the
 * pre-run state for Reset, snaps to the start and hands timing to iTweenManager. iTweenManager
 * calls evUpdate by name with the progress and calls evEnd when the tween completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csStoryTranslate : MonoBehaviour
{
    /// <summary>
    /// Tween name passed to both iTweenManager and iTween.StopByName, so Stop can find and cancel
    /// the tween this component started.
    /// </summary>
    private const string kANIMATION_NAME = "csStoryTranslate";
    //! Triger.
    public bool playAutomatically;
    //! 回転の目標値です（角度）.
    public float _rotateToZ;
    //! アルファの対象.
    public UIWidget _alphaTarget;
    //! 動き始めるまでの遅延です.
    public float _delay;
    //! ループの種類.
    public iTween.LoopType _loopType;
    //! 目標値.
    public Vector3 _toPos = new Vector3(0, 0, 0);
    //! 目標値.
    public Vector2 _toScale = new Vector2(1, 1);
    //! 開始値.
    public Vector2 _fromScale = new Vector2(1, 1);
    //! 目標値.
    public float _toAlpha = 1f;
    //! 開始値.
    public float _fromAlpha = 1f;
    //! アニメーション時間です.
    public float _duration = 1f;
    //! イージング.
    public iTween.EaseType _easeType = iTween.EaseType.linear;
    //! キャッシュ値.
    private Vector3 _orgPos;
    //! キャッシュ値.
    private Vector3 _homePos;
    //! キャッシュ値.
    private Vector3 _difVec;
    //! キャッシュ値.
    private float _orgRotateZ;
    //! キャッシュ値.
    private float _homeRotateZ;
    //! キャッシュ値.
    private float _difRotateZ;
    //! キャッシュ値.
    private Vector2 _orgScale;
    //! キャッシュ値.
    private Vector2 _homeScale;
    //! キャッシュ値.
    private Vector2 _difScale;
    //! キャッシュ値.
    private float _orgAlpha;
    //! キャッシュ値.
    private float _homeAlpha;
    //! キャッシュ値.
    private float _difAlpha;
    //! 変換キー
    private string translateName;
    //! 変換情報（csStoryTranslateInfo）
    private csStoryTranslateInfo _translateInfo;
    //! 最後の変換情報（csStoryTranslateInfo）
    private csStoryTranslateInfo _lastTranslateInfo;
    //! 動いている
    private bool _isAnimating;
    //! アニメーション中か判別する
    public bool IsAnimating { get { return _isAnimating; } }
    //! 変換情報
    public csStoryTranslateInfo TranslateInfo { get { return _translateInfo; } }

    /// <summary>
    /// このコンポネントが有効になった時に実行されます
    /// </summary>
    private void Awake()
    {
        // Sets the start fields from the current transform so they hold defined values before any
        // run.
        InitAnimation();
    }

    /// <summary>
    /// このゲームオブジェクトが有効になった時に実行されます
    /// </summary>
    private void Start()
    {
        if (playAutomatically)
        {
            Play();
        }
    }

    /// <summary>
    /// このゲームオブジェクトが破棄された時に実行されます
    /// </summary>
    private void OnDestroy()
    {
        // Cancels any tween or delay coroutine, then drops every subscriber so no listener is
        // referenced or called after destruction.
        Stop();
        evUpdatePos = null;
        evUpdateRotateZ = null;
        evUpdateScale = null;
        evUpdateAlpha = null;
    }

    /// <summary>
    /// アニメーションの初期化
    /// </summary>
    private void InitAnimation()
    {
        // Stopping first keeps a running tween from calling evUpdate while the start and
        // difference fields are being replaced.
        Stop();

        _homeRotateZ = gameObject.transform.localRotation.z;
        _difRotateZ = 0f;
        _homePos = gameObject.transform.localPosition;
        _difVec = Vector3.zero;

        _homeScale = new Vector2(gameObject.transform.localScale.x, gameObject.transform.localScale.y);
        _difScale = Vector2.one;

        _homeAlpha = 1f;
        _difAlpha = 1f;
    }

    /// <summary>
    /// Moves the set.
    /// </summary>
    private void SetMove(Vector3 to, Vector3 from)
    {
        _isAnimating = true;
        // The current position is kept as the Reset target before DoTranslate snaps the object to
        // the start; from (0,0,0) to (100,0,0) gives a difference of (100,0,0), so progress 0.5
        // yields (50,0,0).
        _orgPos = gameObject.transform.localPosition;
        _homePos = from;
        _difVec = new Vector3(to.x - from.x, to.y - from.y, to.z - from.z);
    }

    /// <summary>
    /// Rotates the set.
    /// </summary>
    private void SetRotate(float to, float from)
    {
        _isAnimating = true;
        // The rotation before the run is kept for Reset; the difference is end minus start, so
        // from 0 to 90 progress 0.25 yields 22.5.
        _orgRotateZ = gameObject.transform.localEulerAngles.z;
        _homeRotateZ = from;
        _difRotateZ = to - from;
    }

    /// <summary>
    /// Scales the set.
    /// </summary>
    private void SetScale(Vector2 to, Vector2 from)
    {
        _isAnimating = true;
        _orgScale = new Vector2(gameObject.transform.localScale.x, gameObject.transform.localScale.y);
        _homeScale = from;
        _difScale = new Vector2(to.x - from.x, to.y - from.y);
    }

    /// <summary>
    /// Alphas the set.
    /// </summary>
    private void SetAlpha(float to, float from)
    {
        _isAnimating = true;
        // Without an alpha target, 1 is recorded as the pre-run alpha; the start alpha itself is
        // only written by the first evUpdate.
        _orgAlpha = _alphaTarget != null ? _alphaTarget.alpha : 1f;
        _homeAlpha = from;
        _difAlpha = to - from;
    }

    /// <summary>
    /// Play this instance.
    /// </summary>
    public void Play()
    {
        // Position and rotation start from the object's current values, while scale and alpha use
        // the inspector from-values; storing the info lets evEnd read its loop type.
        _translateInfo = new csStoryTranslateInfo();
        _translateInfo.Init(_duration, _delay, _easeType, _loopType, _toPos, gameObject.transform.localPosition, _rotateToZ, gameObject.transform.localEulerAngles.z, _toScale, _fromScale, _toAlpha, _fromAlpha);
        _translateInfo.AdjustPosition(gameObject);
        DoTranslate(_translateInfo);
    }

    public void Play(string key)
    {
        // The key is kept until Stop clears it; a null or empty key does nothing else.
        translateName = key;
        if (!string.IsNullOrEmpty(translateName))
        {
            if (translateName.Equals("Stop"))
            {
                Stop();
            }
            else if (translateName.Equals("Reset"))
            {
                // Reverts to the state captured at the start of the last DoTranslate, then stops;
                // before any DoTranslate those captured fields still hold their default zeros.
                if (_translateInfo != null) _translateInfo.Clear();
                Reset();
                Stop();
            }
            else
            {
                // Any other key is looked up through the game manager; a null result still
                // replaces _translateInfo, so evEnd falls back to the inspector loop type.
                _translateInfo = C.GM().StrMgr.Translate.GetTranslate(translateName);
                if (_translateInfo != null)
                {
                    _translateInfo.AdjustPosition(gameObject);
                    DoTranslate(_translateInfo);
                }
            }
        }
    }

    public void Replay()
    {
        // Restores the pre-run state, then runs the last info again from its recorded start
        // values; does nothing if DoTranslate has never run.
        if (_lastTranslateInfo != null)
        {
            Reset();
            DoTranslate(_lastTranslateInfo);
        }
    }

    /// <summary>
    /// Moves the translate.
    /// </summary>
    public void DoTranslate(Vector3 toPos, Vector3 fromPos, float rotateToZ, float rotateFromZ, Vector2 toScale, Vector2 fromScale, float toAlpha, float fromAlpha, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType)
    {
        // Recorded for Replay, whichever entry point started the run.
        _lastTranslateInfo = new csStoryTranslateInfo();
        _lastTranslateInfo.Init(duration, delay, easeType, loopType, toPos, fromPos, rotateToZ, rotateFromZ, toScale, fromScale, toAlpha, fromAlpha);
        // Order matters: InitAnimation stops any current tween, and the Set calls capture the
        // pre-run state for Reset before the lines below overwrite the transform with the start
        // values.
        InitAnimation();
        SetRotate(rotateToZ, rotateFromZ);
        SetMove(toPos, fromPos);
        SetScale(toScale, fromScale);
        SetAlpha(toAlpha, fromAlpha);

        gameObject.transform.localPosition = _homePos;
        csAssistFunc.RotationformSetZ(gameObject.transform, _homeRotateZ);
        gameObject.transform.localScale = new Vector3(_homeScale.x, _homeScale.y, 1f);

        StartAnimation(duration, delay, easeType, loopType);
    }

    public void DoTranslate(csStoryTranslateInfo info)
    {
        DoTranslate(info.ToPos, info.FromPos, info.ToRotateZ, info.FromRotateZ, info.ToScale, info.FromScale, info.ToAlpha, info.FromAlpha, info.Duration, info.Delay, info.EaseType, info.LoopType);
    }

    /// <summary>
    /// アニメーションを開始
    /// </summary>
    /// <param name="duration">アニメーションの時間.</param>
    /// <param name="delay">アニメーションの遅延時間.</param>
    /// <param name="easeType">アニメーションの計算方法.</param>
    private void StartAnimation(float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType)
    {
        // With no delay and no duration, the object jumps straight to the end state and finishes
        // synchronously.
        if (delay <= 0 && duration <= 0)
        {
            evUpdate(1f);
            evEnd();
        }
        else if (duration <= 0)
        {
            // The coroutine is started by name so that Stop can cancel it with StopCoroutine;
            // after the delay it snaps to the end.
            StartCoroutine("delayEvEnd", delay);
        }
        else
        {
            // The start state is applied now so it shows during the delay; iTweenManager then
            // drives evUpdate from 0 to 1 and calls evEnd on this object.
            evUpdate(0f);
            iTweenManager.PlayWithHashTable(kANIMATION_NAME, 0f, 1f, duration, delay, "evUpdate", easeType.ToString(), loopType, gameObject, "evEnd", gameObject);
        }
    }

    /// <summary>
    /// 遅延後に終了
    /// </summary>
    /// <returns>The end.</returns>
    private IEnumerator delayEvEnd(float t)
    {
        yield return new WaitForSeconds(t);
        evUpdate(1f);
        evEnd();
    }

    /// <summary>
    /// アニメーションの更新
    /// </summary>
    /// <param name="v">V.</param>
    private void evUpdate(float v)
    {
        // Rotation
        float rotateZ = _homeRotateZ + (_difRotateZ * v);
        if (rotateZ != gameObject.transform.localRotation.z)
        {
            csAssistFunc.RotationformSetZ(gameObject.transform, rotateZ);
        }
        if (evUpdateRotateZ != null) evUpdateRotateZ(rotateZ);

        // Move
        Vector3 pos = new Vector3(_homePos.x + (_difVec.x * v), _homePos.y + (_difVec.y * v), _homePos.z + (_difVec.z * v));
        // Each channel is start plus difference times progress.
        gameObject.transform.localPosition = pos;
        if (evUpdatePos != null) evUpdatePos(pos);

        // Scale
        Vector2 scale = new Vector3(_homeScale.x + (_difScale.x * v), _homeScale.y + (_difScale.y * v));
        gameObject.transform.localScale = new Vector3(scale.x, scale.y, 1f);
        if (evUpdateScale != null) evUpdateScale(scale);

        // Alpha
        float alpha = _homeAlpha + (_difAlpha * v);
        if (_alphaTarget != null) _alphaTarget.alpha = alpha;
        if (evUpdateAlpha != null) evUpdateAlpha(alpha);
    }

    /// <summary>
    /// アニメーション終了時
    /// </summary>
    private void evEnd()
    {
        if (C.IsShowCameraworkDebugLog && _translateInfo != null)
        {
            Debug.Log("csStoryTranslate.evEnd = " + _translateInfo.Description());
        }

        // The loop type comes from _translateInfo, which only the Play overloads set, or otherwise
        // from the inspector field; looping runs stay marked as animating.
        if (_translateInfo != null)
        {
            if (_translateInfo.LoopType == iTween.LoopType.none)
            {
                _isAnimating = false;
                Stop();
            }
        }
        else
        {
            if (_loopType == iTween.LoopType.none)
            {
                _isAnimating = false;
                Stop();
            }
        }
    }

    /// <summary>
    /// アニメーションを停止
    /// </summary>
    public void Stop()
    {
        // Also clears the remembered key; values stay where the last update left them.
        translateName = null;
        StopCoroutine("delayEvEnd");
        iTween.StopByName(gameObject, kANIMATION_NAME);
        _isAnimating = false;
    }

    /// <summary>
    /// 初期位置、角度、大きさ、透明度に戻す
    /// </summary>
    private void Reset()
    {
        // Restores the state captured by the Set methods at the start of the last DoTranslate and
        // reports it through each event, without stopping anything.
        csAssistFunc.RotationformSetZ(gameObject.transform, _orgRotateZ);
        if (evUpdateRotateZ != null) evUpdateRotateZ(_orgRotateZ);

        gameObject.transform.localPosition = _orgPos;
        if (evUpdatePos != null) evUpdatePos(_orgPos);

        Vector2 scale = new Vector2(_orgScale.x, _orgScale.y);
        gameObject.transform.localScale = new Vector3(scale.x, scale.y, 1f);
        if (evUpdateScale != null) evUpdateScale(scale);

        if (_alphaTarget != null) _alphaTarget.alpha = _orgAlpha;
        if (evUpdateAlpha != null) evUpdateAlpha(_orgAlpha);
    }

    /// <summary>
    /// Raised with each new value from evUpdate and Reset; OnDestroy clears them.
    /// </summary>
    public delegate void UpdatePos(Vector3 pos);
    public delegate void UpdateRotateZ(float rotateZ);
    public delegate void UpdateScale(Vector2 scale);
    public delegate void UpdateAlpha(float alpha);

    public event UpdatePos evUpdatePos;
    public event UpdateRotateZ evUpdateRotateZ;
    public event UpdateScale evUpdateScale;
    public event UpdateAlpha evUpdateAlpha;

}
