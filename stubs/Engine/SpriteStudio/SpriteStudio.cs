// Stand-in for SpriteStudio for Unity (SsSprite, SsAnimation, SsPart, SsImageFile): nothing is drawn; an SsSprite
// counts its animation's frames with game time (30 frames a second times Speed) and raises AnimationFinished after
// PlayCount passes (PlayCount 0 = loop forever). Animations are blank assets.
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SsSprite : MonoBehaviour
{
    public delegate void AnimationCallback(SsSprite sprite);

    private const float FramesPerSecond = 30f;
    private SsAnimation _animation;
    private bool _playing;
    private int _passes;
    private SsPart[] _parts = new SsPart[0];

    public AnimationCallback AnimationFinished;
    public Material[] _materials = new Material[0];
    public float AnimFrame;
    public float EndFrame;
    public float Speed = 1f;
    public int PlayCount;
    public bool PlayAtStart = true;

    // Setting an animation rewinds to its first frame and takes its materials; it plays at once when PlayAtStart.
    public SsAnimation Animation
    {
        get { return _animation; }
        set
        {
            _animation = value;
            AnimFrame = 0f;
            _passes = 0;
            EndFrame = value != null ? value.EndFrame : 0f;
            _materials = value != null ? value.ImageList.SelectMany(i => i.materials).ToArray() : new Material[0];
            _playing = value != null && PlayAtStart;
        }
    }

    public void Play() { _passes = 0; _playing = true; }
    public void Pause() { _playing = false; }
    public bool IsPlaying() { return _playing; }
    public SsPart[] GetParts() { return _parts; }

    void Update()
    {
        if (!_playing || _animation == null) return;
        AnimFrame += FramesPerSecond * Speed * Time.deltaTime;
        if (AnimFrame <= EndFrame) return;
        if (PlayCount > 0 && ++_passes >= PlayCount)
        {
            AnimFrame = EndFrame;
            _playing = false;
            if (AnimationFinished != null) AnimationFinished(this);
            return;
        }
        AnimFrame -= EndFrame + 1f;
    }
}

public class SsAnimation : Object
{
    public int EndFrame;
    public SsImageFile[] ImageList = new SsImageFile[0];
}

public class SsImageFile
{
    public Material[] materials = new Material[0];
}

public class SsPart
{
    public float Alpha = 1f;
    public void ForceAlpha(float alpha) { Alpha = alpha; }
}
