// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent): nothing is drawn; each control
// records what it shows in GUI.drawn (the last whole OnGUI pass), and a button pressed by GUI.SimulateButton returns
// true once in the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle() { }

        /// <summary>
        /// Only font, size, style, alignment, wrap, rich text and normal text colour are copied;
        /// Unity copies the whole style, including stretch, fixed sizes, backgrounds and
        /// hover/active states.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            font = other.font;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            richText = other.richText;
            normal.textColor = other.normal.textColor;
        }

        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public bool stretchWidth { get; set; }
        public bool stretchHeight { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public static GUIStyle none { get { return new GUIStyle(); } }

        /// <summary>
        /// A rough estimate in place of Unity's font measuring: text length × size × 0.5 wide, size
        /// high, size 12 when zero; "abcd" at default size gives (24, 12).
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            int len = content == null || content.text == null ? 0 : content.text.Length;
            int size = fontSize == 0 ? 12 : fontSize;
            return new Vector2(len * size * 0.5f, size);
        }
    }

    public class GUIContent
    {
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }

        public string text { get; set; }
        public Texture image { get; set; }
        public string tooltip { get; set; }
        public static GUIContent none { get { return new GUIContent(""); } }
    }

    public class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public Font font { get; set; }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static GUISkin skin { get; set; } = new GUISkin();
        public static bool changed { get; set; }

        private static List<string> _drawing = new List<string>();
        private static List<string> _drawn = new List<string>();
        private static string _pressNext;
        private static string _press;

        // What the last whole OnGUI pass drew, a line a control: "Button: text", "Label: text", "Toggle: text=on"...
        public static IReadOnlyList<string> drawn { get { return _drawn; } }

        // The first button (or toggle) of the next pass showing this text is clicked.
        public static void SimulateButton(string text) { _pressNext = text; }

        // The engine loop's OnGUI pass.
        internal static void BeginPass()
        {
            _drawing = new List<string>();
            _press = _pressNext;
            _pressNext = null;
        }

        internal static void EndPass()
        {
            _drawn = _drawing;
            _press = null;
        }

        internal static void Record(string kind, string text) { _drawing.Add(kind + ": " + text); }

        internal static bool Pressed(string text)
        {
            if (_press == null || _press != text || !enabled) return false;
            _press = null;
            return true;
        }

        internal static bool DoButton(string text)
        {
            Record("Button", text);
            return Pressed(text);
        }

        internal static bool DoToggle(bool value, string text)
        {
            if (Pressed(text)) value = !value;
            Record("Toggle", text + "=" + (value ? "on" : "off"));
            return value;
        }

        internal static string DoText(string kind, string text)
        {
            Record(kind, text);
            return text;
        }

        public static void Label(Rect position, string text) { Record("Label", text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text); }
        public static void Label(Rect position, GUIContent content) { Record("Label", content.text); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", content.text); }
        public static void Box(Rect position, string text) { Record("Box", text); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", text); }
        public static bool Button(Rect position, string text) { return DoButton(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(text); }
        public static bool Button(Rect position, GUIContent content) { return DoButton(content.text); }
        public static string TextArea(Rect position, string text) { return DoText("TextArea", text); }
        public static string TextArea(Rect position, string text, GUIStyle style) { return DoText("TextArea", text); }
        public static string TextArea(Rect position, string text, int maxLength) { return DoText("TextArea", text); }
        /// <summary>
        /// The text comes back unchanged, since no typing reaches these fields, where Unity returns
        /// the edited text.
        /// </summary>
        public static string TextField(Rect position, string text) { return DoText("TextField", text); }
        public static string TextField(Rect position, string text, GUIStyle style) { return DoText("TextField", text); }
        public static bool Toggle(Rect position, bool value, string text) { return DoToggle(value, text); }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label", text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("Label", text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DoButton(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.DoText("TextField", text); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        /// <summary>
        /// The option carries no value and layout ignores it, unlike Unity, which sizes the control
        /// by it.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }

    public sealed class GUILayoutOption { }
}
