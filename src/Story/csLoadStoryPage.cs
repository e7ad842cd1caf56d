/*
 * Loading screen that exposes three labels and writes process name, percent and memory text into
 * them. Each update method skips its write when the label is not assigned, so a missing reference
 * in the scene is not an error.
 */
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;


public class csLoadStoryPage : MonoBehaviour
{
    [SerializeField] private UILabel	_labelProcessName;
    [SerializeField] private UILabel	_labelPercent;
    [SerializeField] private UILabel	_labelSerializeField;

    public UILabel LabelProcessName
    {
        get{ return _labelProcessName; }
    }

    public UILabel LabelPercent
    {
        get{ return _labelPercent; }
    }

    public UILabel LabelSerializeField
    {
        get{ return _labelSerializeField; }
    }


    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    public void UpdateProcMem(string mem)
    {
        if (LabelSerializeField != null)
        {
            // Memory text goes to the label stored in _labelSerializeField.
            LabelSerializeField.text = mem;
        }
    }

    public void UpdateProcPer(string per)
    {
        if (LabelPercent != null)
        {
            LabelPercent.text = per;
        }
    }

    public void UpdateProcName(string name)
    {
        if (LabelProcessName != null)
        {
            LabelProcessName.text = name;
        }
    }
}
