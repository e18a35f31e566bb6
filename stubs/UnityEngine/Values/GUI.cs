// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUILayoutOption,
// Event):
// nothing is drawn or clicked; controls hand back the value they were given.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static readonly GUISkin s_Skin = new GUISkin();

        public static GUISkin skin { get => s_Skin; set { } }
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }

        public static bool Button(Rect position, string text) => false;
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Toggle(Rect position, bool value, string text) => value;
        public static string TextField(Rect position, string text) => text;
    }

    public enum EventType { Repaint = 7 }

    // The event being handled by OnGUI; the stand-in calls no OnGUI, so it is always a repaint.
    public sealed class Event
    {
        public static Event current { get; } = new Event();
        public EventType type => EventType.Repaint;
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) => selected;
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption();
    }

    public sealed class GUILayoutOption { }

    public class GUIStyle
    {
        public string name { get; set; } = string.Empty;
        public float fixedHeight { get; set; }
        public TextAnchor alignment { get; set; }

        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { name = other.name; fixedHeight = other.fixedHeight; alignment = other.alignment; }
    }

    public sealed class GUISkin
    {
        private readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            if (!m_Styles.TryGetValue(styleName, out GUIStyle style))
                m_Styles[styleName] = style = new GUIStyle { name = styleName };
            return style;
        }
    }
}
