// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout, GUIUtility, GUIStyle, GUILayoutOption); draws nothing, records each pass.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GUILayoutOption { }

    public class GUIStyle
    {
        /// <summary>
        /// The style name is ignored and every conversion gives a blank style; Unity looks the name
        /// up in the current GUI skin.
        /// </summary>
        public static implicit operator GUIStyle(string name) => new GUIStyle();
    }

    // What the last OnGUI pass laid out (one pass a frame), and the host's tap the next pass reports as a click.
    static class GuiPass
    {
        static int frame = -1, tapFrame;
        static string tap;
        internal static int row;
        internal static string indent = "";
        static readonly List<string> lines = new List<string>();
        static readonly HashSet<string> tappable = new HashSet<string>();
        internal static Vector2 scale = Vector2.one, pivot;

        static GuiPass() => EngineHost.GuiTap = name =>
        {
            if (frame != Time.frameCount - 1 || !tappable.Contains(name)) return false;
            tap = name; tapFrame = Time.frameCount;
            return true;
        };

        internal static void Add(string text)
        {
            if (frame != Time.frameCount) { frame = Time.frameCount; lines.Clear(); tappable.Clear(); row = 0; indent = ""; }
            if (row > 0) lines[^1] += text + " "; else lines.Add(indent + text);
        }

        internal static bool Click(string shown, string text)
        {
            Add(GUI.enabled ? shown : shown + " (off)");
            if (!GUI.enabled) return false;
            tappable.Add(text);
            if (tap != text || tapFrame != frame) return false;
            tap = null;
            return true;
        }

        internal static Vector2 Mouse
        {
            get
            {
                var p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) - pivot;
                return new Vector2(p.x / scale.x, p.y / scale.y) + pivot;
            }
        }

        internal static string Describe()
        {
            var shown = lines.Select(l => l.TrimEnd()).Where(l => l != "").ToList();
            return frame != Time.frameCount - 1 || shown.Count == 0 ? "" : "IMGUI:\n" + string.Concat(shown.Select(l => "  " + l + "\n"));
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        static Rect window;
        static Vector2? grab;

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            GuiPass.Add($"window \"{text}\" at {clientRect.x:0},{clientRect.y:0} size {clientRect.width:0}x{clientRect.height:0}");
            window = clientRect;
            GuiPass.indent = "  ";
            func(id);
            GuiPass.indent = "";
            return window;
        }

        /// <summary>
        /// The rect is only recorded, never hit-tested: a button is clicked when a host tap names
        /// its text and the next frame's pass reaches it. Unity checks the mouse against the rect.
        /// </summary>
        public static bool Button(Rect position, string text) => GuiPass.Click($"[{text}]", text);

        public static void DragWindow(Rect position)
        {
            var p = GuiPass.Mouse;
            if (Input.GetMouseButtonDown(0) && new Rect(window.x + position.x, window.y + position.y, position.width, position.height).Contains(p))
                grab = new Vector2(p.x - window.x, p.y - window.y);
            else if (!Input.GetMouseButton(0)) grab = null;
            if (grab != null) { window.x = p.x - grab.Value.x; window.y = p.y - grab.Value.y; }
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { GuiPass.Add(""); GuiPass.row++; }
        public static void EndHorizontal() => GuiPass.row--;
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// The scroll position comes back unchanged and nothing is clipped; BeginArea and Space do
        /// no layout here either.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static bool Button(string text, params GUILayoutOption[] options) => GuiPass.Click($"[{text}]", text);
        public static void Label(string text, params GUILayoutOption[] options) => GuiPass.Add($"\"{text}\"");
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GuiPass.Click($"[{text}] {(value ? "on" : "off")}", text) != value;
        public static void Space(float pixels) { }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            var chosen = selected;
            BeginHorizontal();
            for (var i = 0; i < texts.Length; i++)
            {
                if (i > 0 && i % xCount == 0) { EndHorizontal(); BeginHorizontal(); }
                if (GuiPass.Click(i == selected ? $"[{texts[i]}]*" : $"[{texts[i]}]", texts[i])) chosen = i;
            }
            EndHorizontal();
            return chosen;
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) =>
            SelectionGrid(selected, texts, xCount, options);
    }

    public static class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { GuiPass.scale = scale; GuiPass.pivot = pivotPoint; }
    }
}
