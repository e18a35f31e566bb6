// Stand-in for UnityEngine's renderer, mesh, material, shader, texture, sprite and font types:
// they keep the values the scripts set and read back; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mShared;
        Material[] mSharedArray;
        bool mInstanced;
        MaterialPropertyBlock mBlock;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => mSharedArray != null && mSharedArray.Length > 0 ? mSharedArray[0] : mShared;
            set { mShared = value; mSharedArray = null; mInstanced = false; }
        }

        public Material[] sharedMaterials
        {
            get => mSharedArray ?? (mShared != null ? new[] { mShared } : new Material[0]);
            set { mSharedArray = value; mShared = null; mInstanced = false; }
        }

        // As in the engine, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!mInstanced && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    mInstanced = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; mInstanced = true; }
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.values.Clear();
            if (mBlock != null) properties.CopyFrom(mBlock);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) { mBlock = null; return; }
            mBlock = new MaterialPropertyBlock();
            mBlock.CopyFrom(properties);
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] mPositions = new Vector3[0];

        public int positionCount
        {
            get => mPositions.Length;
            set => Array.Resize(ref mPositions, Math.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position) => mPositions[index] = position;
    }

    public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh, None }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public Mesh mesh { get; set; }
    }

    public class MeshFilter : Component
    {
        Mesh mMesh;
        bool mInstanced;

        public Mesh sharedMesh
        {
            get => mMesh;
            set { mMesh = value; mInstanced = false; }
        }

        // As in the engine, the first read gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (mMesh == null) { mMesh = new Mesh(); mInstanced = true; }
                else if (!mInstanced) { mMesh = mMesh.Copy(); mInstanced = true; }
                return mMesh;
            }
            set { mMesh = value; mInstanced = true; }
        }
    }

    public sealed class Mesh : Object
    {
        internal Vector3[] normals = new Vector3[0];
        internal Bounds bounds;

        public Vector3[] vertices { get; set; } = new Vector3[0];
        Vector2[] mUv = new Vector2[0];
        // As the engine does, the mesh hands out and takes a copy of its UVs.
        public Vector2[] uv { get => (Vector2[])mUv.Clone(); set => mUv = (Vector2[])value.Clone(); }
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];

        internal Mesh Copy() => new Mesh
        {
            name = name, vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(), uv = uv,
            colors = (Color[])colors.Clone(), triangles = (int[])triangles.Clone(), bounds = bounds
        };

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }

        // One normal a vertex: the normalized sum of the normals of the triangles that use it.
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                var f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

        // Every shader name is found: one Shader object a name.
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (sShaders)
            {
                if (!sShaders.TryGetValue(name, out var s)) sShaders[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    // The property store shared by Material and MaterialPropertyBlock: values kept by property name.
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal T Get<T>(string name, T missing) => values.TryGetValue(name, out var v) && v is T t ? t : missing;
        internal void CopyFrom(MaterialPropertyBlock other) { foreach (var kv in other.values) values[kv.Key] = kv.Value; }

        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetColor(string name, Color value) => values[name] = value;
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetTexture(string name, Texture value) => values[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
    }

    public class Material : Object
    {
        readonly MaterialPropertyBlock mProps = new MaterialPropertyBlock();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : string.Empty; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mProps.CopyFrom(source.mProps);
        }

        public Shader shader { get; set; }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public void SetColor(string name, Color value) => mProps.SetColor(name, value);
        public Color GetColor(string name) => mProps.Get(name, Color.white);
        public void SetFloat(string name, float value) => mProps.SetFloat(name, value);
        public float GetFloat(string name) => mProps.GetFloat(name);
        public void SetVector(string name, Vector4 value) => mProps.SetVector(name, value);
        public Vector4 GetVector(string name) => mProps.GetVector(name);
        public void SetTexture(string name, Texture value) => mProps.SetTexture(name, value);
        public Texture GetTexture(string name) => mProps.GetTexture(name);
        public void SetTextureOffset(string name, Vector2 value) => mProps.values[name + "_ST.offset"] = value;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // Pixels are kept as Color32 rows, bottom row first as in the engine.
    public class Texture2D : Texture
    {
        Color32[] mPixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) => Reinitialize(width, height);

        // Nothing is drawn, so there is no copy on a graphics card to update.
        public void Apply() { }

        public void Reinitialize(int w, int h)
        {
            base.width = Math.Max(0, w);
            base.height = Math.Max(0, h);
            mPixels = new Color32[base.width * base.height];
        }

        public override int width { get => base.width; set { } }
        public override int height { get => base.height; set { } }

        public Color GetPixel(int x, int y)
        {
            if (mPixels.Length == 0) return Color.clear;
            x = Math.Clamp(x, 0, base.width - 1);
            y = Math.Clamp(y, 0, base.height - 1);
            return mPixels[y * base.width + x];
        }

        public Color32[] GetPixels32() => (Color32[])mPixels.Clone();

        public void SetPixels32(Color32[] colors) => Array.Copy(colors, mPixels, Math.Min(colors.Length, mPixels.Length));

        public byte[] EncodeToPNG() => PngCodec.Encode(base.width, base.height, mPixels);

        // A PNG is decoded to its pixels; another image (JPEG) gives its size with blank pixels.
        public bool LoadImage(byte[] data)
        {
            if (PngCodec.TryDecode(data, out int w, out int h, out var pixels))
            {
                base.width = w; base.height = h; mPixels = pixels;
                return true;
            }
            if (PngCodec.TryReadJpegSize(data, out w, out h))
            {
                Reinitialize(w, h);
                return true;
            }
            // The engine shows a broken-image placeholder: an 8x8 texture.
            Reinitialize(8, 8);
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        bool mCreated;

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        public static RenderTexture active { get; set; }

        public bool Create() { mCreated = true; return mCreated; }
        public void Release() => mCreated = false;
    }

    public sealed class Sprite : Object
    {
        // Sprites come only from assets, none of which are loaded: a sprite covers its whole texture.
        public Vector2[] uv => new[] { new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(0f, 0f), new Vector2(1f, 0f) };
    }

    public struct CharacterInfo
    {
        public int advance;
    }

    // Glyph metrics come from the font size alone: a character advances by the size (wide
    // characters) or half of it (ASCII); nothing is rasterized.
    public sealed class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            if (size <= 0) size = 16;
            info = new CharacterInfo { advance = ch < 128 ? (size + 1) / 2 : size };
            return true;
        }
    }
}
