// Stand-in for NGUI (Tasharen's UI library for Unity): NGUITools, NGUIMath, NGUIText, BetterList and RealTime.
// The helpers do what their names say on the engine stand-in's objects; text is
// measured with fixed metrics (half the font size a Latin character, the full size a CJK one),
// since no font is rendered.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new empty child, at the parent's origin and on its layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    /// <summary>A new child named after T, holding a T.</summary>
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    /// <summary>A copy of the prefab as a child, with local position, rotation and scale reset.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>A new child holding a widget of type T, drawn above the others (depth).</summary>
    public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
    {
        if (depth == int.MaxValue) depth = CalculateNextDepth(go);
        GameObject child = AddChild(go);
        child.name = typeof(T).Name;
        T widget = child.AddComponent<T>();
        widget.width = 100;
        widget.height = 100;
        widget.depth = depth;
        return widget;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth = int.MaxValue)
    {
        UISprite sprite = AddWidget<UISprite>(go, depth);
        sprite.type = UIBasicSprite.Type.Simple;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>One more than the highest widget depth under the object.</summary>
    public static int CalculateNextDepth(GameObject go)
    {
        if (go == null) return 0;
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
            depth = Mathf.Max(depth, w.depth);
        return depth + 1;
    }

    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null) return;
        if (obj is Transform t) obj = t.gameObject;
        if (obj is GameObject go) go.transform.parent = null;
        UnityEngine.Object.Destroy(obj);
    }

    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0) Destroy(t.GetChild(0).gameObject);
    }

    /// <summary>The camera for the layer: the first one on that layer (as UI cameras are), else the main one.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera cam in Camera.allCameras)
            if (cam != null && cam.gameObject.layer == layer) return cam;
        return Camera.main;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go != null ? FindInParents<T>(go.transform) : null;
    }

    /// <summary>The component on the object or its nearest parent that has one.</summary>
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>Tells the widgets under the object that their parent may have changed.</summary>
    public static void MarkParentAsChanged(GameObject go)
    {
        foreach (UIRect rect in go.GetComponentsInChildren<UIRect>()) rect.UpdateAnchors();
    }

    /// <summary>A random integer from min to max, both included.</summary>
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return UnityEngine.Random.Range(min, max + 1);
    }

    public static void UpdateWidgetCollider(GameObject go) { UpdateWidgetCollider(go, false); }

    /// <summary>Fits the object's BoxCollider around the widgets it holds.</summary>
    public static void UpdateWidgetCollider(GameObject go, bool considerInactive)
    {
        if (go == null) return;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) return;
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null)
        {
            w.ResizeCollider();
            return;
        }
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform, considerInactive);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
    }
}

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false); }

    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) { return CalculateRelativeWidgetBounds(trans, trans, considerInactive); }

    /// <summary>Box around the corners of the widgets under content, in relativeTo's local space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool isSet = false;
        Vector3 vMin = Vector3.zero, vMax = Vector3.zero;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
        {
            if (!considerInactive && !w.enabled) continue;
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 v = relativeTo.InverseTransformPoint(corner);
                if (!isSet)
                {
                    isSet = true;
                    vMin = vMax = v;
                }
                else
                {
                    vMin = Vector3.Min(vMin, v);
                    vMax = Vector3.Max(vMax, v);
                }
            }
        }
        if (!isSet) return new Bounds(Vector3.zero, Vector3.zero);
        Bounds b = new Bounds(vMin, Vector3.zero);
        b.Encapsulate(vMax);
        return b;
    }

    /// <summary>A pixel rectangle (y from the top) as UV coordinates of a texture of that size.</summary>
    public static Rect ConvertToTexCoords(Rect rect, int width, int height)
    {
        Rect final = rect;
        if (width != 0f && height != 0f)
        {
            final.xMin = rect.xMin / width;
            final.xMax = rect.xMax / width;
            final.yMin = 1f - rect.yMax / height;
            final.yMax = 1f - rect.yMin / height;
        }
        return final;
    }

    /// <summary>The value's low 8 bits as two hex digits.</summary>
    public static string DecimalToHex8(int num) { return (num & 0xFF).ToString("X2"); }

    /// <summary>Where the pivot lies on a rectangle: (0,0) bottom-left to (1,1) top-right.</summary>
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    /// <summary>Moves from towards to as a spring of the given strength would in deltaTime.</summary>
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        float factor = 1f - Mathf.Exp(-strength * deltaTime);
        return Vector3.Lerp(from, to, factor);
    }
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }

    public static int fontSize = 16;
    public static int finalSize = 16;
    public static int rectWidth = 1000000;
    public static int rectHeight = 1000000;
    public static int regionWidth = 1000000;
    public static int regionHeight = 1000000;
    public static Alignment alignment = Alignment.Left;
    public static bool encoding = true;

    static float GlyphWidth(char c) { return c >= 0x2E80 ? finalSize : finalSize * 0.5f; }

    /// <summary>Width of the widest line and height of all lines, symbols not counted.</summary>
    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        float x = 0f, maxX = 0f;
        int lines = 1;
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            if (c == '\n')
            {
                maxX = Mathf.Max(maxX, x);
                x = 0f;
                ++lines;
                continue;
            }
            if (encoding && c == '[' && ParseSymbol(text, ref i)) { --i; continue; }
            x += GlyphWidth(c);
        }
        return new Vector2(Mathf.Max(maxX, x), lines * finalSize);
    }

    /// <summary>Breaks the text into lines no wider than rectWidth; false if it does not fit regionHeight.</summary>
    public static bool WrapText(string text, out string finalText, bool keepCharCount)
    {
        StringBuilder sb = new StringBuilder();
        int maxLines = Mathf.Max(1, regionHeight / Mathf.Max(1, finalSize));
        int lines = 1;
        float x = 0f;
        bool fits = true;
        text = text ?? "";
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            if (c == '\n')
            {
                if (++lines > maxLines) { fits = false; break; }
                sb.Append(c);
                x = 0f;
                continue;
            }
            int start = i;
            if (encoding && c == '[' && ParseSymbol(text, ref i))
            {
                sb.Append(text, start, i - start);
                --i;
                continue;
            }
            float w = GlyphWidth(c);
            if (x + w > rectWidth && x > 0f)
            {
                if (++lines > maxLines) { fits = false; break; }
                sb.Append('\n');
                x = 0f;
                if (c == ' ' && !keepCharCount) continue;
            }
            sb.Append(c);
            x += w;
        }
        finalText = sb.ToString();
        return fits;
    }

    public static bool IsHex(char ch)
    {
        return (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F');
    }

    static bool IsHex(string text, int index, int count)
    {
        if (index + count > text.Length) return false;
        for (int i = index; i < index + count; ++i) if (!IsHex(text[i])) return false;
        return true;
    }

    /// <summary>If a markup symbol ([b], [-], [RRGGBB], [url=...]...) starts at index, moves index past it and returns true.</summary>
    public static bool ParseSymbol(string text, ref int index)
    {
        if (text == null || index < 0 || index + 2 >= text.Length || text[index] != '[') return false;
        int close = text.IndexOf(']', index + 1);
        if (close < 0) return false;
        string sym = text.Substring(index + 1, close - index - 1);
        bool ok;
        switch (sym)
        {
            case "-": case "b": case "i": case "u": case "s": case "c": case "t": case "sub": case "sup":
            case "/b": case "/i": case "/u": case "/s": case "/c": case "/t": case "/sub": case "/sup": case "/url":
                ok = true;
                break;
            default:
                ok = ((sym.Length == 6 || sym.Length == 8) && IsHex(sym, 0, sym.Length))
                    || (sym.Length == 2 && IsHex(sym, 0, 2))
                    || sym.StartsWith("url=");
                break;
        }
        if (ok) index = close + 1;
        return ok;
    }

    /// <summary>The text without its markup symbols.</summary>
    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; )
        {
            if (text[i] == '[' && ParseSymbol(text, ref i)) continue;
            sb.Append(text[i++]);
        }
        return sb.ToString();
    }

    /// <summary>The color as RRGGBB.</summary>
    public static string EncodeColor24(Color c)
    {
        return NGUIMath.DecimalToHex8(Mathf.RoundToInt(c.r * 255f)) + NGUIMath.DecimalToHex8(Mathf.RoundToInt(c.g * 255f)) + NGUIMath.DecimalToHex8(Mathf.RoundToInt(c.b * 255f));
    }
}

/// <summary>A list that hands out its buffer; size is the count.</summary>
public class BetterList<T> : IEnumerable<T>
{
    public T[] buffer;
    public int size;

    public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i) yield return buffer[i];
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, Math.Max(32, size << 1));
        buffer[size++] = item;
    }

    public void Clear() { size = 0; }

    public void Sort(Comparison<T> comparer)
    {
        if (size > 0) Array.Sort(buffer, 0, size, Comparer<T>.Create(comparer));
    }

    public T[] ToArray()
    {
        T[] a = new T[size];
        if (size > 0) Array.Copy(buffer, a, size);
        return a;
    }
}

/// <summary>Time that goes on while the game's time scale is 0.</summary>
public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
