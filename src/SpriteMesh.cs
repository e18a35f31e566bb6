/*
 * Draws one atlas sprite as a four-vertex quad on the object's MeshFilter, in edit mode as well as
 * in play. Property setters only record changes in mChanged and drop the cached sprite data.
 * Update turns any pending change into a full refresh, and LateUpdate then rebuilds the mesh and
 * assigns the atlas material once for that frame. Sprite data is resolved lazily from mSpriteName,
 * either through GetAtlasSprite or inside UpdateMesh. The mesh this component creates is destroyed
 * with it in OnDestroy.
 */
using UnityEngine;

[ExecuteInEditMode]
[DisallowMultipleComponent]
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class SpriteMesh : MonoBehaviour
{
    [SerializeField]
    UIAtlas mAtlas;
    [SerializeField]
    string mSpriteName;
    /// <summary>
    /// When false, mSpriteData is stale: GetAtlasSprite discards it and looks the name up again.
    /// </summary>
    bool mSpriteSet;
    /// <summary>
    /// Dirty flag read by LateUpdate; setting it causes a mesh and material rebuild at the end of
    /// the frame.
    /// </summary>
    bool mChanged;
    Mesh mCachedMesh;
    MeshFilter mCachedMeshFilter;
    MeshRenderer mCachedMeshRenderer;
    UISpriteData mSpriteData;

    /// <summary>
    /// Fixed buffers of four vertices and six indices, reused on every rebuild so UpdateMesh
    /// allocates no new arrays.
    /// </summary>
    private sealed class SimpleGeometry
    {
        public Vector3[] vertices = new Vector3[4];

        public Vector2[] uv = new Vector2[4];

        public Color[] colors = new Color[4];

        public int[] triangles = new int[6];

        public SimpleGeometry()
        {
        }
    }

    [SerializeField]
    UIWidget.Pivot mPivot = UIWidget.Pivot.Center;

    public UIWidget.Pivot Pivot
    {
        get
        {
            return this.mPivot;
        }
        set
        {
            if (this.mPivot != value)
            {
                // WorldCorners fills a shared array, so corner 0 is copied into a local before the
                // pivot change recomputes it.
                Vector3 oldCorner = this.WorldCorners[0];
                this.mPivot = value;
                this.mChanged = true;
                Vector3 newCorner = this.WorldCorners[0];
                // Moves the transform by the corner's shift so the bottom-left corner stays put in
                // the world. Example: with Width 2 at unit scale, a pivot offset x going from 0.5
                // to 0 moves the local corner x from -1 to 0, so the transform moves 1 to the
                // left.
                Vector3 position = base.transform.position;
                position.x += oldCorner.x - newCorner.x;
                position.y += oldCorner.y - newCorner.y;
                base.transform.position = position;
                position = base.transform.localPosition;
                // Snaps tiny float drift in local x and y to exactly zero after the world-space
                // adjustment.
                if (Mathf.Approximately(position.x, 0f))
                {
                    position.x = 0f;
                }
                if (Mathf.Approximately(position.y, 0f))
                {
                    position.y = 0f;
                }
                base.transform.localPosition = position;
            }
        }
    }

    public Vector2 PivotOffset
    {
        get
        {
            return NGUIMath.GetPivotOffset(this.Pivot);
        }
    }

    [SerializeField]
    float mWidth = 1f;
    [SerializeField]
    float mHeight = 1f;

    /// <summary>
    /// Corners of the full Width by Height box, ignoring padding, in the order bottom-left,
    /// top-left, top-right, bottom-right that UpdateMesh also uses. The returned array is mCorners
    /// and is overwritten by the next call.
    /// </summary>
    public Vector3[] WorldCorners
    {
        get
        {
            Vector2 pivotOffset = this.PivotOffset;
            float left = -pivotOffset.x * this.mWidth;
            float bottom = -pivotOffset.y * this.mHeight;
            float right = left + this.mWidth;
            float top = bottom + this.mHeight;
            Transform transform = base.transform;
            this.mCorners[0] = transform.TransformPoint(left, bottom, 0f);
            this.mCorners[1] = transform.TransformPoint(left, top, 0f);
            this.mCorners[2] = transform.TransformPoint(right, top, 0f);
            this.mCorners[3] = transform.TransformPoint(right, bottom, 0f);
            return this.mCorners;
        }
    }

    Vector3[] mCorners = new Vector3[4];
    SimpleGeometry mGeometryBuffer = new SimpleGeometry();

    public bool IsValid
    {
        get
        {
            return this.GetAtlasSprite() != null;
        }
    }

    public Material Material
    {
        get
        {
            return (this.mAtlas != null) ? this.mAtlas.spriteMaterial : null;
        }
    }

    public Texture MainTexture
    {
        get
        {
            Material material = this.Material;
            return (material != null) ? material.mainTexture : null;
        }

        set
        {
            throw new System.NotImplementedException(this.GetType() + " has no mainTexture setter");
        }
    }

    [SerializeField]
    Color mColor = Color.white;

    public Color color
    {
        get
        {
            return this.mColor;
        }
        set
        {
            if (this.mColor != value)
            {
                this.mColor = value;
                this.mChanged = true;
            }
        }
    }

    public float Alpha
    {
        get
        {
            return this.mColor.a;
        }
        set
        {
            if (this.mColor.a != value)
            {
                this.mColor.a = value;
                this.mChanged = true;
            }
        }
    }

    public float Width
    {
        get
        {
            return this.mWidth;
        }
        set
        {
            if (this.mWidth != value)
            {
                this.mWidth = value;
                this.mChanged = true;
            }
        }
    }

    public float Height
    {
        get
        {
            return this.mHeight;
        }
        set
        {
            if (this.mHeight != value)
            {
                this.mHeight = value;
                this.mChanged = true;
            }
        }
    }

    public float MinWidth
    {
        get
        {
            return 0.000001f;
        }
    }

    public float MinHeight
    {
        get
        {
            return 0.000001f;
        }
    }

    public UIAtlas Atlas
    {
        get
        {
            return this.mAtlas;
        }
        set
        {
            if (this.mAtlas != value)
            {
                this.mAtlas = value;
                this.mSpriteSet = false;
                this.mSpriteData = null;
                // With no sprite name yet, the first sprite in the new atlas is picked.
                if (string.IsNullOrEmpty(this.mSpriteName) && this.mAtlas != null && this.mAtlas.spriteList.Count > 0)
                {
                    this.SetAtlasSprite(this.mAtlas.spriteList[0]);
                    this.mSpriteName = this.mSpriteData.name;
                }
                if (!string.IsNullOrEmpty(this.mSpriteName))
                {
                    // Clearing the name first makes the SpriteName setter see a different value,
                    // so it drops cached data and flags a rebuild against the new atlas.
                    string spriteName = this.mSpriteName;
                    this.mSpriteName = string.Empty;
                    this.SpriteName = spriteName;
                    this.MarkAsChanged();
                }
            }
        }
    }

    /// <summary>
    /// While the component is inactive, the flag is left unchanged.
    /// </summary>
    public void MarkAsChanged()
    {
        if (NGUITools.GetActive(this))
        {
            this.mChanged = true;
        }
    }

    public void SetDimensions(float w, float h)
    {
        if (this.mWidth != w || this.mHeight != h)
        {
            this.mWidth = w;
            this.mHeight = h;
            this.MarkAsChanged();
        }
    }

    /// <summary>
    /// Keeps Width and derives Height from the sprite's aspect, using the padded size when the
    /// sprite has padding. Example: Width 100 and a 50 by 25 sprite give Height 50; with 5 pixels
    /// of padding on every side, Height is 100 * 35 / 60, about 58.3. Returns without change when
    /// no sprite or no atlas texture is found.
    /// </summary>
    public void MakeKeepAspect()
    {
        if (!this.IsValid)
        {
            return;
        }
        UISpriteData atlasSprite = this.GetAtlasSprite();
        if (atlasSprite == null)
        {
            return;
        }
        Texture mainTexture = this.MainTexture;
        if (mainTexture == null)
        {
            return;
        }
        if (!atlasSprite.hasPadding)
        {
            this.Height = this.Width * atlasSprite.height / atlasSprite.width;
        }
        else
        {
            this.Height = this.Width * (atlasSprite.paddingTop + atlasSprite.height + atlasSprite.paddingBottom) / (atlasSprite.paddingLeft + atlasSprite.width + atlasSprite.paddingRight);
        }
    }

    /// <summary>
    /// Always marks the sprite as set and the mesh as dirty. With null, it keeps the previous
    /// sprite's name, or empty when there was none, and clears the data.
    /// </summary>
    protected void SetAtlasSprite(UISpriteData sp)
    {
        this.mChanged = true;
        this.mSpriteSet = true;
        if (sp != null)
        {
            this.mSpriteData = sp;
            this.mSpriteName = this.mSpriteData.name;
        }
        else
        {
            this.mSpriteName = ((this.mSpriteData == null) ? string.Empty : this.mSpriteData.name);
            this.mSpriteData = sp;
        }
    }

    /// <summary>
    /// Resolves the sprite from the atlas by mSpriteName and caches it through SetAtlasSprite. A
    /// name the atlas lacks yields null with no fallback; only an empty name falls back to the
    /// atlas's first sprite, whose name is then stored. Without an atlas, it returns the cached
    /// data if the sprite is marked set, otherwise null.
    /// </summary>
    public UISpriteData GetAtlasSprite()
    {
        if (!this.mSpriteSet)
        {
            this.mSpriteData = null;
        }
        if (this.mSpriteData == null && this.mAtlas != null)
        {
            if (!string.IsNullOrEmpty(this.mSpriteName))
            {
                UISpriteData sprite = this.mAtlas.GetSprite(this.mSpriteName);
                if (sprite == null)
                {
                    return null;
                }
                this.SetAtlasSprite(sprite);
            }
            if (this.mSpriteData == null && this.mAtlas.spriteList.Count > 0)
            {
                UISpriteData firstSprite = this.mAtlas.spriteList[0];
                if (firstSprite == null)
                {
                    return null;
                }
                this.SetAtlasSprite(firstSprite);
                if (this.mSpriteData == null)
                {
                    return null;
                }
                this.mSpriteName = this.mSpriteData.name;
            }
        }
        return this.mSpriteData;
    }

    /// <summary>
    /// Sprite name referenced by the sprite
    /// </summary>
    public string SpriteName
    {
        get
        {
            return this.mSpriteName;
        }
        // Neither branch looks the sprite up: both drop cached data and flag a rebuild, leaving
        // the lookup to GetAtlasSprite or UpdateMesh. Clearing a name that is already empty does
        // nothing.
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                if (string.IsNullOrEmpty(this.mSpriteName))
                {
                    return;
                }
                this.mSpriteName = string.Empty;
                this.mSpriteData = null;
                this.mChanged = true;
                this.mSpriteSet = false;
            }
            else if (this.mSpriteName != value)
            {
                this.mSpriteName = value;
                this.mSpriteData = null;
                this.mChanged = true;
                this.mSpriteSet = false;
            }
        }
    }

    /// <summary>
    /// Unity calls this after an inspector edit, so changes to serialized fields also rebuild the
    /// mesh.
    /// </summary>
    public void OnValidate()
    {
        this.mChanged = true;
    }

    // Use this for initialization
    public void Awake()
    {
        mCachedMeshFilter = GetComponent<MeshFilter>();
    }

    // Update is called once per frame
    public void Update()
    {
        // The first Update always passes, since mSpriteSet starts false. Any pending change
        // discards cached sprite data, so the next lookup reads mSpriteName again, and sets
        // mChanged for LateUpdate.
        if (!this.mChanged && this.mSpriteSet)
        {
            return;
        }
        this.mSpriteSet = true;
        this.mSpriteData = null;
        this.mChanged = true;
    }

    public void LateUpdate()
    {
        if (this.mChanged)
        {
            this.mChanged = false;
            UpdateMesh();
            UpDateMaterial();
        }
    }

    private void UpdateMesh()
    {
        if (mCachedMeshFilter == null)
        {
            mCachedMeshFilter = GetComponent<MeshFilter>();
        }
        if (mCachedMesh == null)
        {
            // HideAndDontSave keeps the generated mesh out of the hierarchy view and out of saved
            // scenes, so OnDestroy has to free it.
            mCachedMesh = new Mesh();
            mCachedMesh.hideFlags = HideFlags.HideAndDontSave;
            mCachedMesh.name = this.name + "(DynamicMesh)";
        }
        if (mCachedMeshFilter.sharedMesh == null || mCachedMeshFilter.sharedMesh != mCachedMesh)
        {
            mCachedMeshFilter.sharedMesh = mCachedMesh;
        }

        Vector2 pivotOffset = this.PivotOffset;
        float left = -pivotOffset.x * this.mWidth;
        float bottom = -pivotOffset.y * this.mHeight;
        float right = left + this.mWidth;
        float top = bottom + this.mHeight;

        // Update has cleared mSpriteData, so the sprite is looked up by name here. If the name or
        // the atlas yields nothing, the quad keeps the full box and shows the whole texture with
        // UVs from 0 to 1.
        if (this.mSpriteData == null && this.mAtlas != null)
        {
            this.mSpriteData = this.mAtlas.GetSprite (this.mSpriteName);
        }

        float uMin = 0f;
        float vMin = 0f;
        float uMax = 1f;
        float vMax = 1f;
        if (this.mSpriteData != null)
        {
            // With padding the visible quad shrinks to the sprite's share of the padded size and
            // shifts by the padding on the side the pivot sits on, or by half the padding
            // difference when centered, so the padding becomes empty space inside the Width by
            // Height box.
            if (this.mSpriteData.hasPadding)
            {
                // Example: Width 100, sprite width 50, paddingLeft 10 and paddingRight 40 give
                // paddedWidth 100 and quadWidth 50. Pivot offset x 0 shifts right by 10, spanning
                // 10..60. Pivot offset x 1 shifts left by 40, spanning -90..-40. Pivot offset x
                // 0.5 shifts by (10 - 40) * 0.5 = -15, spanning -40..10 inside the box -50..50.
                float paddedWidth = this.mSpriteData.paddingLeft + this.mSpriteData.width + this.mSpriteData.paddingRight;
                float paddedHeight = this.mSpriteData.paddingBottom + this.mSpriteData.height + this.mSpriteData.paddingTop;
                float quadWidth = this.mWidth * this.mSpriteData.width / paddedWidth;
                float quadHeight = this.mHeight * this.mSpriteData.height / paddedHeight;
                left = -pivotOffset.x * quadWidth;
                bottom = -pivotOffset.y * quadHeight;
                right = left + quadWidth;
                top = bottom + quadHeight;
                if (pivotOffset.x == 0f)
                {
                    float shiftX = this.mWidth * this.mSpriteData.paddingLeft / paddedWidth;
                    left += shiftX;
                    right += shiftX;
                }
                else
                {
                    if (pivotOffset.x == 1f)
                    {
                        float shiftX = this.mWidth * this.mSpriteData.paddingRight / paddedWidth;
                        left -= shiftX;
                        right -= shiftX;
                    }
                    else
                    {
                        float shiftX = this.mWidth * (this.mSpriteData.paddingLeft - this.mSpriteData.paddingRight) * 0.5f / paddedWidth;
                        left += shiftX;
                        right += shiftX;
                    }
                }
                if (pivotOffset.y == 0f)
                {
                    float shiftY = this.mHeight * this.mSpriteData.paddingBottom / paddedHeight;
                    bottom += shiftY;
                    top += shiftY;
                }
                else
                {
                    if (pivotOffset.y == 1f)
                    {
                        float shiftY = this.mHeight * this.mSpriteData.paddingTop / paddedHeight;
                        bottom -= shiftY;
                        top -= shiftY;
                    }
                    else
                    {
                        float shiftY = this.mHeight * (this.mSpriteData.paddingBottom - this.mSpriteData.paddingTop) * 0.5f / paddedHeight;
                        bottom += shiftY;
                        top += shiftY;
                    }
                }
            }
            // Converts the sprite's pixel rectangle in the atlas texture into normalized texture
            // coordinates for the four UV corners.
            Texture texture = this.mAtlas.texture;
            Rect rect = new Rect(this.mSpriteData.x, this.mSpriteData.y, this.mSpriteData.width, this.mSpriteData.height);
            rect = NGUIMath.ConvertToTexCoords(rect, texture.width, texture.height);
            uMin = rect.x;
            vMin = rect.y;
            uMax = uMin + rect.width;
            vMax = vMin + rect.height;
        }

        Vector3[] vertices = mGeometryBuffer.vertices;
        // Vertex order matches WorldCorners, and each UV corner sits at the same index as its
        // vertex.
        vertices[0] = new Vector3(left, bottom, 0);
        vertices[1] = new Vector3 (left, top, 0);
        vertices[2] = new Vector3 (right, top, 0);
        vertices[3] = new Vector3 (right, bottom, 0);

        Vector2[] uv = mGeometryBuffer.uv;
        uv[0] = new Vector2(uMin, vMin);
        uv[1] = new Vector2(uMin, vMax);
        uv[2] = new Vector2(uMax, vMax);
        uv[3] = new Vector2(uMax, vMin);

        int[] triangles = mGeometryBuffer.triangles;
        // Triangles 0-1-2 and 0-2-3 both run clockwise when seen from the front. Unity renders
        // that winding as front-facing, so the quad faces a camera looking along +z.
        triangles [0] = 0;
        triangles [1] = 1;
        triangles [2] = 2;
        triangles [3] = 0;
        triangles [4] = 2;
        triangles [5] = 3;

        Color[] colors = mGeometryBuffer.colors;
        colors [0] = this.mColor;
        colors [1] = this.mColor;
        colors [2] = this.mColor;
        colors [3] = this.mColor;

        // Vertices are assigned before triangles, so indices 0 to 3 are already in range when the
        // triangle list is set.
        mCachedMesh.vertices = vertices;
        mCachedMesh.uv = uv;
        mCachedMesh.colors = colors;
        mCachedMesh.triangles = triangles;
        mCachedMesh.RecalculateNormals();
        mCachedMesh.RecalculateBounds();
    }

    void UpDateMaterial()
    {
        if (mCachedMeshRenderer == null)
        {
            mCachedMeshRenderer = GetComponent<MeshRenderer>();
        }

        if (mCachedMeshRenderer)
        {
            // sharedMaterial assigns the atlas material itself rather than a per-renderer copy; it
            // becomes null when no atlas is set.
            mCachedMeshRenderer.sharedMaterial = this.Material;
        }
    }

    private void OnDestroy()
    {
        if (mCachedMeshRenderer != null)
        {
            mCachedMeshRenderer.sharedMaterial = null;
            mCachedMeshRenderer = null;
        }
        // The mesh was created with HideAndDontSave, so it is destroyed explicitly here;
        // DestroyImmediate also works in edit mode, where this component runs too.
        Object.DestroyImmediate(mCachedMesh);
        mCachedMesh = null;
    }
}
