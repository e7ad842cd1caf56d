// Stand-in for NGUI 3's interaction parts: UICamera (input switches), UIButton, UIToggle, UIInput, UIScrollView,
// UIGrid (lays out its children), UIWrapContent (reports real indices to onInitializeItem), UICenterOnChild,
// NGUITools and BetterList. Touches come from the Host's commands.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public bool useMouse = true;
    public bool useTouch = true;
    public bool useKeyboard = true;
    public bool useController = true;
    public static GameObject hoveredObject;

    public static bool IsHighlighted(GameObject go) { return hoveredObject == go; }
}

public class UIButton : MonoBehaviour
{
    // The button whose click is being handled.
    public static UIButton current;
    public string normalSprite;

    /// <summary>
    /// This stub only sets current and leaves it set; NGUI's UIButton also runs its onClick
    /// delegates and then clears current.
    /// </summary>
    void OnClick() { current = this; }
}

public class UISlider : MonoBehaviour
{
    public float value { get; set; }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    [SerializeField] private bool mValue;
    public bool value { get { return mValue; } set { mValue = value; } }
    void OnClick() { current = this; value = !value; }
}

public class UIInput : MonoBehaviour
{
    [SerializeField] private string mValue = "";
    public UILabel label;
    public bool isSelected;

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; if (label != null) label.text = mValue; }
    }
    public string text { get { return value; } set { this.value = value; } }
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    /// <summary>
    /// Zeroes the local position, where NGUI's places the content by its bounds and pivot.
    /// </summary>
    public void ResetPosition() { transform.localPosition = Vector3.zero; }
    public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
    /// <summary>
    /// Always false and never moves anything, where NGUI's pulls the content back inside the panel
    /// and returns true when it had to.
    /// </summary>
    public bool RestrictWithinBounds(bool instant) { return false; }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive = true;
    public bool repositionNow;

    public BetterList<Transform> GetChildList()
    {
        BetterList<Transform> list = new BetterList<Transform>();
        foreach (Transform t in transform)
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        return list;
    }
    public Transform GetChild(int index) { BetterList<Transform> l = GetChildList(); return index < l.size ? l[index] : null; }
    public void AddChild(Transform t) { AddChild(t, true); }
    /// <summary>
    /// The sort argument is ignored; children are laid out in transform order.
    /// </summary>
    public void AddChild(Transform t, bool sort) { t.parent = transform; Reposition(); }
    public bool RemoveChild(Transform t)
    {
        if (t.parent != transform) return false;
        t.parent = null;
        Reposition();
        return true;
    }

    // Places the children in rows or columns of cellWidth x cellHeight, as NGUI does.
    public virtual void Reposition()
    {
        repositionNow = false;
        BetterList<Transform> list = GetChildList();
        for (int i = 0; i < list.size; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int pos = maxPerLine > 0 ? i % maxPerLine : i;
            float z = list[i].localPosition.z;
            list[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * pos, -cellHeight * line, z)
                : new Vector3(cellWidth * line, -cellHeight * pos, z);
        }
    }

    protected virtual void Start() { Reposition(); }
    protected virtual void Update() { if (repositionNow) Reposition(); }
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
    public delegate void OnStartProcFinished();

    public int itemSize = 100;
    public OnInitializeItem onInitializeItem;
    public OnStartProcFinished onStartProcFinished;
    protected List<Transform> mChildren = new List<Transform>();

    // Lays the children out one itemSize apart (top to bottom) and reports each one's real index (0, -1, -2 ... downwards).
    protected virtual void Start()
    {
        SortBasedOnScrollMovement();
        WrapContent();
        if (onStartProcFinished != null) onStartProcFinished();
    }

    public void SortBasedOnScrollMovement()
    {
        mChildren.Clear();
        foreach (Transform t in transform) mChildren.Add(t);
        for (int i = 0; i < mChildren.Count; i++)
            mChildren[i].localPosition = new Vector3(0f, -i * itemSize, 0f);
    }

    public void WrapContent()
    {
        for (int i = 0; i < mChildren.Count; i++) UpdateItem(mChildren[i], i);
    }

    protected virtual void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem == null) return;
        int realIndex = Mathf.RoundToInt(item.localPosition.y / itemSize);
        onInitializeItem(item.gameObject, index, realIndex);
    }
}

public class UICenterOnChild : MonoBehaviour
{
    private GameObject mCenteredObject;
    public GameObject centeredObject { get { return mCenteredObject; } }

    public void CenterOn(Transform target)
    {
        if (target == null) return;
        mCenteredObject = target.gameObject;
        // Jumps at once, where NGUI's springs the panel to the target over several frames.
        transform.localPosition -= new Vector3(target.localPosition.x + transform.localPosition.x, target.localPosition.y + transform.localPosition.y, 0f);
    }

    // Centres on the child nearest to this object's origin.
    public void Recenter()
    {
        Transform best = null;
        float min = float.MaxValue;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeInHierarchy) continue;
            float d = Mathf.Abs(t.localPosition.y + transform.localPosition.y);
            if (d < min) { min = d; best = t; }
        }
        if (best != null) CenterOn(best);
    }
}

public class BetterList<T> : IEnumerable<T>
{
    private readonly List<T> _items = new List<T>();
    public int size { get { return _items.Count; } }
    public T this[int i] { get { return _items[i]; } set { _items[i] = value; } }
    public void Add(T item) { _items.Add(item); }
    public T[] ToArray() { return _items.ToArray(); }
    public IEnumerator<T> GetEnumerator() { return _items.GetEnumerator(); }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return _items.GetEnumerator(); }
}

public static class NGUITools
{
    public static float soundVolume = 1f;

    // Instantiates the prefab under the parent, at the parent's origin, on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        if (parent != null) { go.transform.SetParent(parent.transform, false); go.layer = parent.layer; }
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    public static T[] FindActive<T>() where T : Component { return Object.FindObjectsOfType<T>(); }

    public static T FindInParents<T>(Transform t) where T : Component { return t == null ? null : t.gameObject.GetComponentInParent<T>(); }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
}
