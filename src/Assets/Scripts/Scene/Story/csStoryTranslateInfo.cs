/*
 * Holds one animation's settings for a story object: timing, easing, looping, and start and end
 * values for position, Z rotation, 2D scale and alpha. Init sets everything and marks all position
 * axes as given. Clear resets to neutral values with no axis given, and SetDictionary then
 * overwrites only the keys present in a row. Before use, AdjustPosition or AdjustFromPos fills
 * each axis not given from the target's local position, so unset axes keep the object where it is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values of one translate (t_translate row, key(k=v,..) overrides): move, rotate, scale and alpha over time.
/// </summary>
public class csStoryTranslateInfo
{
    private float _duration;
    private float _delay;
    private iTween.EaseType _easeType = iTween.EaseType.linear;
    private iTween.LoopType _loopType = iTween.LoopType.none;
    private Vector3 _toPos;
    private Vector3 _fromPos;
    //! the axes (x, y, z) given for to / from
    private bool[] _hasToPos = new bool[3];
    private bool[] _hasFromPos = new bool[3];
    private float _toRotateZ;
    private float _fromRotateZ;
    /// <summary>
    /// Scale and alpha default to 1, so an unset value means unchanged size and full opacity.
    /// </summary>
    private Vector2 _toScale = Vector2.one;
    private Vector2 _fromScale = Vector2.one;
    private float _toAlpha = 1f;
    private float _fromAlpha = 1f;

    public float Duration { get { return _duration; } }
    public float Delay { get { return _delay; } set { _delay = value; } }
    public iTween.EaseType EaseType { get { return _easeType; } }
    public iTween.LoopType LoopType { get { return _loopType; } set { _loopType = value; } }
    public Vector3 ToPos { get { return _toPos; } set { _toPos = value; } }
    public Vector3 FromPos { get { return _fromPos; } }
    public float ToRotateZ { get { return _toRotateZ; } }
    public float FromRotateZ { get { return _fromRotateZ; } }
    public Vector2 ToScale { get { return _toScale; } }
    public Vector2 FromScale { get { return _fromScale; } }
    public float ToAlpha { get { return _toAlpha; } }
    public float FromAlpha { get { return _fromAlpha; } }

    public void Init(float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType, Vector3 toPos, Vector3 fromPos, float toRotateZ, float fromRotateZ, Vector2 toScale, Vector2 fromScale, float toAlpha, float fromAlpha)
    {
        _duration = duration;
        _delay = delay;
        _easeType = easeType;
        _loopType = loopType;
        _toPos = toPos;
        _fromPos = fromPos;
        _toRotateZ = toRotateZ;
        _fromRotateZ = fromRotateZ;
        _toScale = toScale;
        _fromScale = fromScale;
        _toAlpha = toAlpha;
        _fromAlpha = fromAlpha;
        for (int i = 0; i < 3; i++)
        {
            // Init counts every position axis as given, so a later fill keeps all the positions
            // passed here.
            _hasToPos[i] = _hasFromPos[i] = true;
        }
    }

    public void Clear()
    {
        Init(0f, 0f, iTween.EaseType.linear, iTween.LoopType.none, Vector3.zero, Vector3.zero, 0f, 0f, Vector2.one, Vector2.one, 1f, 1f);
        // Clear needs its own loop after Init, which has just marked every axis as given; without
        // it, fill would keep the zero positions.
        for (int i = 0; i < 3; i++)
        {
            _hasToPos[i] = _hasFromPos[i] = false;
        }
    }

    /// <summary>
    /// Sets the columns present and not empty in dic.
    /// </summary>
    public virtual void SetDictionary(Dictionary<string, string> dic)
    {
        foreach (KeyValuePair<string, string> pair in dic)
        {
            // Empty cells are skipped and keep their current value.
            if (string.IsNullOrEmpty(pair.Value))
            {
                continue;
            }
            // Every value is parsed as a float, even for the ease and loop keys, where Enum.Parse
            // reads the text instead and a name that is not an iTween member throws
            // ArgumentException. Unknown keys are ignored.
            float v = csAssistFunc.ToFloat(pair.Value);
            switch (pair.Key)
            {
                case "duration": _duration = v; break;
                case "delay": _delay = v; break;
                case "ease":
                case "ease_type": _easeType = (iTween.EaseType)Enum.Parse(typeof(iTween.EaseType), pair.Value); break;
                case "loop_type": _loopType = (iTween.LoopType)Enum.Parse(typeof(iTween.LoopType), pair.Value); break;
                // Position keys also mark their axis as given; rotation, scale and alpha have no
                // such flags.
                case "to_pos_x": _toPos.x = v; _hasToPos[0] = true; break;
                case "to_pos_y": _toPos.y = v; _hasToPos[1] = true; break;
                case "to_pos_z": _toPos.z = v; _hasToPos[2] = true; break;
                case "from_pos_x": _fromPos.x = v; _hasFromPos[0] = true; break;
                case "from_pos_y": _fromPos.y = v; _hasFromPos[1] = true; break;
                case "from_pos_z": _fromPos.z = v; _hasFromPos[2] = true; break;
                case "to_rotate_z": _toRotateZ = v; break;
                case "from_rotate_z": _fromRotateZ = v; break;
                case "to_scale_x": _toScale.x = v; break;
                case "to_scale_y": _toScale.y = v; break;
                case "from_scale_x": _fromScale.x = v; break;
                case "from_scale_y": _fromScale.y = v; break;
                case "to_alpha": _toAlpha = v; break;
                case "from_alpha": _fromAlpha = v; break;
            }
        }
    }

    public bool ContainToPos()
    {
        // True when any single axis of ToPos was given, for example only to_pos_y after Clear.
        return _hasToPos[0] || _hasToPos[1] || _hasToPos[2];
    }

    /// <summary>
    /// The axes of FromPos not given take the target's local position.
    /// </summary>
    public void AdjustFromPos(GameObject target)
    {
        _fromPos = fill(_fromPos, _hasFromPos, target.transform.localPosition);
    }

    /// <summary>
    /// The axes of ToPos and FromPos not given take the target's local position.
    /// </summary>
    public void AdjustPosition(GameObject target)
    {
        _toPos = fill(_toPos, _hasToPos, target.transform.localPosition);
        AdjustFromPos(target);
    }

    private static Vector3 fill(Vector3 pos, bool[] has, Vector3 org)
    {
        // With pos (5,0,0), has {true,false,false} and org (1,2,3), the result is (5,2,3).
        return new Vector3(has[0] ? pos.x : org.x, has[1] ? pos.y : org.y, has[2] ? pos.z : org.z);
    }

    public string Description()
    {
        // Rotation, scale and alpha print as from->to; the positions print as separate TO and FROM
        // values.
        return "DURATION:" + _duration + ",DELAY:" + _delay + ",EASE:" + _easeType + ",LOOP:" + _loopType
            + ",TO:" + _toPos + ",FROM:" + _fromPos + ",ROTATE:" + _fromRotateZ + "->" + _toRotateZ
            + ",SCALE:" + _fromScale + "->" + _toScale + ",ALPHA:" + _fromAlpha + "->" + _toAlpha + ",";
    }
}
