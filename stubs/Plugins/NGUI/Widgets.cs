// Stand-in for NGUI (Tasharen's UI library for Unity): widgets, panels, atlases and the root.
// Nothing is drawn; every widget keeps its values (text, sprite, color, alpha, depth, size, pivot)
// and derives its corners, bounds and collider size from them, as the callers read them back.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    protected float mAlpha = 1f;

    public GameObject cachedGameObject { get { return gameObject; } }
    public Transform cachedTransform { get { return transform; } }

    public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

    /// <summary>Product of this rect's alpha and every parent rect's alpha.</summary>
    public virtual float finalAlpha
    {
        get
        {
            Transform p = transform.parent;
            UIRect parent = p != null ? p.GetComponentInParent<UIRect>() : null;
            return parent != null ? alpha * parent.finalAlpha : alpha;
        }
    }

    public bool isAnchored { get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; } }

    public void SetAnchor(GameObject go) { SetAnchor(go != null ? go.transform : null); }

    public void SetAnchor(Transform t)
    {
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
        leftAnchor.relative = bottomAnchor.relative = 0f;
        rightAnchor.relative = topAnchor.relative = 1f;
        leftAnchor.absolute = rightAnchor.absolute = bottomAnchor.absolute = topAnchor.absolute = 0;
        UpdateAnchors();
    }

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.Set(t, 0f, left);
        rightAnchor.Set(t, 1f, right);
        bottomAnchor.Set(t, 0f, bottom);
        topAnchor.Set(t, 1f, top);
        UpdateAnchors();
    }

    /// <summary>Places this rect's sides relative to the anchor targets' rects.</summary>
    public void UpdateAnchors()
    {
        if (isAnchored) OnAnchor();
    }

    protected virtual void OnAnchor() { }

    protected virtual void Awake() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, List<Vector3> verts, List<Vector2> uvs, List<Color> cols);

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public OnPostFillCallback onPostFill;
    public UIDrawCall.OnRenderCallback onRender;
    public bool autoResizeBoxCollider;

    [SerializeField] protected Material mMaterial;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public int width
    {
        get { return mWidth; }
        set { SetDimensions(value, mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { SetDimensions(mWidth, value); }
    }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

    /// <summary>Visible while enabled, in an active hierarchy and not fully transparent.</summary>
    public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }

    public virtual Texture mainTexture { get { return mMaterial != null ? mMaterial.mainTexture : null; } set { } }

    public virtual Material material { get { return mMaterial; } set { mMaterial = value; } }

    public virtual Shader shader { get { return mMaterial != null ? mMaterial.shader : null; } set { } }

    /// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
    public virtual Vector3[] localCorners
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth, y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public virtual Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = Mathf.Max(w, 2);
        mHeight = Mathf.Max(h, 2);
        if (autoResizeBoxCollider) ResizeCollider();
    }

    /// <summary>Fits the object's BoxCollider to the widget's rectangle.</summary>
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector3[] c = localCorners;
        box.center = Vector3.Lerp(c[0], c[2], 0.5f);
        box.size = new Vector3(mWidth, mHeight, box.size.z);
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        pos.z = Mathf.Round(pos.z);
        transform.localPosition = pos;
    }

    public virtual void MarkAsChanged() { }

    public void Invalidate(bool includeChildren) { MarkAsChanged(); }

    public virtual void OnFill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols) { }

    protected override void OnAnchor()
    {
        Transform t = leftAnchor.target;
        UIWidget w = t != null ? t.GetComponent<UIWidget>() : null;
        if (w == null || t.parent != transform.parent && t != transform.parent) return;
        Vector3[] c = w.localCorners;
        Vector3 origin = t == transform.parent ? Vector3.zero : t.localPosition;
        float left = origin.x + Mathf.Lerp(c[0].x, c[2].x, leftAnchor.relative) + leftAnchor.absolute;
        float right = origin.x + Mathf.Lerp(c[0].x, c[2].x, rightAnchor.relative) + rightAnchor.absolute;
        float bottom = origin.y + Mathf.Lerp(c[0].y, c[2].y, bottomAnchor.relative) + bottomAnchor.absolute;
        float top = origin.y + Mathf.Lerp(c[0].y, c[2].y, topAnchor.relative) + topAnchor.absolute;
        SetDimensions(Mathf.RoundToInt(right - left), Mathf.RoundToInt(top - bottom));
        Vector2 offset = pivotOffset;
        transform.localPosition = new Vector3(left + offset.x * mWidth, bottom + offset.y * mHeight, transform.localPosition.z);
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public virtual Type type { get { return mType; } set { mType = value; } }
    public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
    public bool invert { get { return mInvert; } set { mInvert = value; } }
    public Flip flip { get { return mFlip; } set { mFlip = value; } }

    /// <summary>Adds the widget's quad (outer UVs) to the buffers.</summary>
    protected void Fill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols, Rect outer, Rect inner)
    {
        Vector3[] c = localCorners;
        Color col = color;
        col.a = finalAlpha;
        for (int i = 0; i < 4; ++i) { verts.Add(c[i]); cols.Add(col); }
        uvs.Add(new Vector2(outer.xMin, outer.yMin));
        uvs.Add(new Vector2(outer.xMin, outer.yMax));
        uvs.Add(new Vector2(outer.xMax, outer.yMax));
        uvs.Add(new Vector2(outer.xMax, outer.yMin));
    }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    [System.NonSerialized] protected UISpriteData mSprite;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { if (mAtlas != value) { mAtlas = value; mSprite = null; } }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { if (mSpriteName != value) { mSpriteName = value; mSprite = null; } }
    }

    public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }

    public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } set { } }

    public UISpriteData GetAtlasSprite()
    {
        if (mSprite == null && mAtlas != null && !string.IsNullOrEmpty(mSpriteName)) mSprite = mAtlas.GetSprite(mSpriteName);
        return mSprite;
    }

    /// <summary>Takes the size of the sprite in the atlas (with its padding).</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mType == Type.Tiled) return;
        UISpriteData sp = GetAtlasSprite();
        if (sp == null) return;
        if (mType == Type.Simple || mType == Type.Filled || !sp.hasBorder)
            SetDimensions(sp.width + sp.paddingLeft + sp.paddingRight, sp.height + sp.paddingTop + sp.paddingBottom);
    }
}

public class UI2DSprite : UIBasicSprite
{
    [SerializeField] Sprite mSprite;

    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }

    /// <summary>The sprite to show next; it is taken at once.</summary>
    public Sprite nextSprite { get { return mSprite; } set { mSprite = value; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Shader mShader;
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public override Texture mainTexture
    {
        get { return mTexture != null ? mTexture : base.mainTexture; }
        set { mTexture = value; }
    }

    public override Shader shader { get { return mShader != null ? mShader : base.shader; } set { mShader = value; } }

    public Rect uvRect { get { return mRect; } set { mRect = value; } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex != null && mType != Type.Tiled) SetDimensions(tex.width, tex.height);
    }
}

/// <summary>Community add-on: a widget that places a Unity renderer in NGUI's depth order.</summary>
public class UIUnityRenderer : UIWidget
{
    public override Material material
    {
        get
        {
            Renderer r = GetComponent<Renderer>();
            return r != null ? r.material : mMaterial;
        }
        set
        {
            Renderer r = GetComponent<Renderer>();
            if (r != null) r.material = value;
            mMaterial = value;
        }
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Crispness { Never, OnDesktop, Always }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] FontStyle mFontStyle = FontStyle.Normal;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] UIFont mFont;
    [SerializeField] Font mTrueTypeFont;

    public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
    public bool overflowEllipsis;
    public int overflowWidth;
    public bool applyGradient;
    public bool supportEncoding = true;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
        }
    }

    public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); } }
    public FontStyle fontStyle { get { return mFontStyle; } set { mFontStyle = value; } }
    public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
    public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
    public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }

    void ProcessText()
    {
        UpdateNGUIText();
        if (mOverflow == Overflow.ResizeFreely) NGUIText.rectWidth = 1000000;
        Vector2 size = NGUIText.CalculatePrintedSize(mText);
        if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(2, Mathf.CeilToInt(size.x));
        mHeight = Mathf.Max(2, Mathf.CeilToInt(size.y));
    }

    /// <summary>Hands this label's settings to NGUIText for measuring.</summary>
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.finalSize = mFontSize;
        NGUIText.rectWidth = mWidth;
        NGUIText.rectHeight = mHeight;
        NGUIText.regionWidth = mWidth;
        NGUIText.regionHeight = mHeight;
        NGUIText.alignment = mAlignment;
        NGUIText.encoding = supportEncoding;
    }

    /// <summary>Index of the character at a world position; no glyphs are laid out, so none is found.</summary>
    public int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise) { return -1; }

    /// <summary>The [url=...] link at a world position; no glyphs are laid out, so none is found.</summary>
    public string GetUrlAtPosition(Vector3 worldPos) { return null; }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
    public delegate void OnRenderCallback(Material mat);
}

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;

    [SerializeField] int mDepth;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    /// <summary>Clip region with the offset applied; without clipping, the screen's size.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping == UIDrawCall.Clipping.None)
            {
                Vector2 size = GetViewSize();
                return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }

    public float width { get { return GetViewSize().x; } }
    public float height { get { return GetViewSize().y; } }

    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>World corners of the clip region: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            Vector4 cr = finalClipRegion;
            float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w, x1 = x0 + cr.z, y1 = y0 + cr.w;
            Transform t = transform;
            return new Vector3[] { t.TransformPoint(new Vector3(x0, y0)), t.TransformPoint(new Vector3(x0, y1)), t.TransformPoint(new Vector3(x1, y1)), t.TransformPoint(new Vector3(x1, y0)) };
        }
    }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public bool fitWidth;
    public bool fitHeight = true;
}

public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
    public int borderLeft, borderRight, borderTop, borderBottom;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;

    public bool hasBorder { get { return (borderLeft | borderRight | borderTop | borderBottom) != 0; } }
    public bool hasPadding { get { return (paddingLeft | paddingRight | paddingTop | paddingBottom) != 0; } }
}

public class UIAtlas : MonoBehaviour
{
    /// <summary>This project's addition: a non-empty tag puts the atlas in a group whose atlases share their sprites.</summary>
    public string GroupTag = string.Empty;
    /// <summary>The project's CAtlasGroup of the atlas (declared in the game's own scripts, so typed dynamic here).</summary>
    public dynamic mAtlasGroup;

    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    public Material spriteMaterial { get { return material; } set { material = value; } }

    public Texture texture { get { return material != null ? material.mainTexture : null; } }

    public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value; } }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        for (int i = 0; i < mSprites.Count; ++i)
            if (mSprites[i] != null && mSprites[i].name == name) return mSprites[i];
        return null;
    }
}

public class UIFont : MonoBehaviour { }
