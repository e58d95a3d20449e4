// Stand-in for the Unity engine's immediate-mode GUI (not Unity's code): controls are recorded as text lines,
// and the host's presses and typing come back as their results.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public float fixedWidth, fixedHeight;
        public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(),
            onNormal = new GUIStyleState(), onHover = new GUIStyleState();
        public RectOffset padding = new RectOffset();

        public GUIStyle() { }

        /// <summary>
        /// The copy shares the original's GUIStyleState and RectOffset objects, so setting
        /// copy.normal.textColor also changes the original; Unity's copy constructor gives the new
        /// style its own.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
            normal = other.normal;
            active = other.active;
            onNormal = other.onNormal;
            onHover = other.onHover;
            padding = other.padding;
        }
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle(), label = new GUIStyle(), window = new GUIStyle(), textField = new GUIStyle(),
            verticalScrollbar = new GUIStyle(), verticalScrollbarThumb = new GUIStyle(),
            horizontalScrollbar = new GUIStyle(), horizontalScrollbarThumb = new GUIStyle(), scrollView = new GUIStyle();

        internal static readonly GUISkin builtIn = new GUISkin();
    }

    public class GUILayoutOption { }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static bool enabled = true;
        public static Color contentColor = Color.white;
        public static Color backgroundColor = Color.white;
        static GUISkin current;

        /// <summary>Set to null it is the default skin again.</summary>
        public static GUISkin skin
        {
            get { return current ?? GUISkin.builtIn; }
            set { current = value; }
        }

        internal static void ResetState()
        {
            enabled = true;
            current = null;
            contentColor = backgroundColor = Color.white;
        }

        /// <summary>
        /// The position is ignored here, unlike Unity, which draws the button in that rectangle.
        /// </summary>
        public static bool Button(Rect position, string text) { return Recorder.Control(text, "[" + text + "]"); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            return Recorder.Control(text, "[" + text + (value ? " (on)" : "") + "]") ? !value : value;
        }

        /// <summary>
        /// Returns clientRect unchanged; in Unity, a window dragged with GUI.DragWindow comes back
        /// moved.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Recorder.Window(id, func, text);
            return clientRect;
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Every option is an empty object, so widths and heights have no effect here; in Unity
        /// they size the layout element.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }

        public static bool Button(string text, params GUILayoutOption[] options) { return Recorder.Control(text, "[" + text + "]"); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(text); }

        public static void Label(string text, params GUILayoutOption[] options) { Recorder.Label(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Recorder.Label(text); }

        public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
        {
            string typed = Recorder.Typed();
            if (typed != null) text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
            Recorder.Add("{" + text + "}");
            return text;
        }

        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
        {
            return TextField(text, maxLength, options);
        }

        /// <summary>
        /// xCount and style are ignored here and each option is recorded on its own, where Unity
        /// arranges the options in xCount columns.
        /// </summary>
        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options)
        {
            for (int i = 0; i < texts.Length; i++)
                if (Recorder.Control(texts[i], (i == selected ? "(o) " : "( ) ") + texts[i])) selected = i;
            return selected;
        }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            return GUI.Window(id, screenRect, func, text);
        }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Window(id, screenRect, func, text);
        }

        /// <summary>
        /// Space, FlexibleSpace, BeginArea and EndArea do nothing here; in Unity they reserve space
        /// or confine the layout to the rectangle.
        /// </summary>
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { Recorder.Flush(); Recorder.depth++; }
        public static void EndHorizontal() { Recorder.depth--; Recorder.Flush(); }
        public static void BeginVertical(params GUILayoutOption[] options) { Recorder.Flush(); }
        public static void EndVertical() { Recorder.Flush(); }
        /// <summary>
        /// Returns the scroll position unchanged; Unity returns it moved when the user scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { Recorder.Flush(); return scrollPosition; }
        public static void EndScrollView() { Recorder.Flush(); }
    }

    /// <summary>Writes one OnGUI pass as text and answers the host's pending press or typing.</summary>
    internal static class Recorder
    {
        internal static List<string> lines = new List<string>();
        static List<string> row = new List<string>();
        static string indent = "";
        static string lastLabel;
        internal static int depth;

        internal static string pressText;
        internal static int pressOccurrence, pressSeen;
        internal static string pressResult;
        internal static string typeLabel, typeText;
        internal static bool typeDone;

        internal static void Begin()
        {
            lines = new List<string>();
            row.Clear();
            indent = "";
            lastLabel = null;
            depth = 0;
        }

        internal static void Add(string item)
        {
            row.Add(item);
            if (depth <= 0) Flush();
        }

        internal static void Flush()
        {
            if (row.Count > 0) lines.Add(indent + string.Join("  ", row).Replace("\n", "\n" + indent));
            row.Clear();
        }

        internal static void Label(string text)
        {
            lastLabel = text;
            Add(text);
        }

        internal static bool Control(string text, string shown)
        {
            bool pressed = false;
            if (pressText != null && pressResult == null && text == pressText && ++pressSeen == pressOccurrence)
            {
                pressed = GUI.enabled;
                pressResult = pressed ? "pressed" : "disabled";
            }
            Add(GUI.enabled ? shown : shown.Substring(0, shown.Length - 1) + " (disabled)" + shown.Substring(shown.Length - 1));
            return pressed;
        }

        internal static string Typed()
        {
            if (typeLabel == null || typeDone || lastLabel != typeLabel || !GUI.enabled) return null;
            typeDone = true;
            return typeText;
        }

        internal static void Window(int id, GUI.WindowFunction func, string title)
        {
            Flush();
            lines.Add(indent + "+-- window: " + title.Replace("\n", " ") + " --");
            string outer = indent;
            int outerDepth = depth;
            indent += "| ";
            depth = 0;
            Host.Guard(() => { func(id); return null; });
            Flush();
            indent = outer;
            depth = outerDepth;
            lines.Add(indent + "+--");
        }
    }
}
