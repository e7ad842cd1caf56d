/*
 * Loading screen that picks one of four animation clips at random on Awake and loops it; its three
 * progress update methods ignore their arguments.
 */
using UnityEngine;
using System;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

public class csLoadStoryMoneyPage : MonoBehaviour
{
    [SerializeField] private Animation _animation;

    private void Awake()
    {
        string[] animClips = new string[]
			{
                 "LoadAnimation01", 
                 "LoadAnimation02", 
                 "LoadAnimation03", 
                 "LoadAnimation04"
            };

        // The integer overload of Random.Range excludes its upper bound, so select is 0 to 3 and
        // always indexes one of the four clip names.
        int select = UnityEngine.Random.Range(0, 4);

        _animation.clip = _animation.GetClip(animClips[select]);
        _animation.wrapMode = WrapMode.Loop;
        _animation.Play();
    }

    public void UpdateProcMem(string mem)
    {
    }

    public void UpdateProcPer(string per)
    {
    }

    public void UpdateProcName(string name)
    {
    }
}
