// Stand-in for the NGUI 3 widgets (UIWidget, UILabel, UISprite, UITexture, UIPanel, UIAtlas): they keep their state
// (text, sprite, texture, colour, alpha, depth, size); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    public bool autoResizeBoxCollider;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public virtual int width { get { return mWidth; } set { mWidth = value; ResizeCollider(); } }
    public virtual int height { get { return mHeight; } set { mHeight = value; ResizeCollider(); } }

    public void SetDimensions(int w, int h) { mWidth = w; mHeight = h; ResizeCollider(); }
    /// <summary>
    /// This does nothing in the stub, while NGUI's UIWidget version rounds the widget's local
    /// position to whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect() { }

    private void ResizeCollider()
    {
        if (!autoResizeBoxCollider) return;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
    }
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";
    public int fontSize = 20;

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
    [SerializeField] private string mSpriteName = "";
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private float mFillAmount = 1f;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    [SerializeField] private Texture mTexture;
    [SerializeField] private Material mMaterial;
    [SerializeField] private Shader mShader;
    [SerializeField] private Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
    public Material material { get { return mMaterial; } set { mMaterial = value; } }
    public Shader shader { get { return mShader; } set { mShader = value; } }
    public Rect uvRect { get { return mRect; } set { mRect = value; } }

    // The size of the texture, as NGUI's pixel-perfect sizing does.
    public override void MakePixelPerfect()
    {
        if (mTexture != null) SetDimensions(mTexture.width, mTexture.height);
    }
}

public class UIPanel : MonoBehaviour
{
    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 640f, 1136f);

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public float height { get { return baseClipRegion.w; } }
    /// <summary>
    /// This is empty in the stub, since nothing is drawn, while NGUI's UIPanel rebuilds the panel's
    /// draw calls here.
    /// </summary>
    public void RebuildAllDrawCalls() { }
}
