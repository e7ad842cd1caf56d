/*
 * Copies the talker's face textures and the eye and mouth animations onto the cut-in. It waits
 * _duration seconds from Start, then raises one of two events chosen by the object's name.
 * Listeners must subscribe before the wait ends. The coroutine does not destroy the object;
 * DestoryObjs does.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The doubt cut-in (prefab Prefabs/Story/Animation/[Dammy/]DoubtTrue|DoubtNeutral|DoubtFalse) with the talker's face.
/// When it has played, a DoubtTrue cut-in starts the light orb, the others end.
/// </summary>
public class csDoubtAnimation : MonoBehaviour
{
    public delegate void DoubtAnimationEnd();
    public delegate void DoubtStartOrb();

    public event DoubtAnimationEnd evAnimationEnd;
    public event DoubtStartOrb evDoubtStartOrb;

    public float _duration = 1.5f;

    [SerializeField]
    private UITexture _texRear;
    [SerializeField]
    private UITexture _texFront;
    [SerializeField]
    private SsSprite _spriteEye;
    [SerializeField]
    private SsSprite _spriteMouth;

    public void SetChar(csTalkChar talkChar)
    {
        // A null talker leaves the prefab's own textures in place.
        if (talkChar != null)
        {
            _texRear.mainTexture = talkChar.TexRear.mainTexture;
            _texFront.mainTexture = talkChar.TexFront.mainTexture;
        }
    }

    public void SetEyeAnimation(SsAnimation anim)
    {
        _spriteEye.Animation = anim;
    }

    public void SetMouthAnimation(SsAnimation anim)
    {
        _spriteMouth.Animation = anim;
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(_duration);
        // Instance names such as "DoubtTrue(Clone)" still match, since only the prefix is
        // compared.
        if (name.StartsWith(csStoryDoubtPhaseController.DoubtType.DoubtTrue.ToString()))
        {
            if (evDoubtStartOrb != null) evDoubtStartOrb();
        }
        else if (evAnimationEnd != null)
        {
            // Raised only for cut-ins whose name lacks the DoubtTrue prefix, so a DoubtTrue cut-in
            // never raises it.
            evAnimationEnd();
        }
    }

    public void DestoryObjs()
    {
        Destroy(gameObject);
    }
}
