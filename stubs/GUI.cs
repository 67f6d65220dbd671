// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI). Each control records its text and absolute
// rect for the frame; a click from the host reaches the first Button or HorizontalSlider under it.
// Not the engine: just enough for the game's scripts to run here.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class GUI
    {
        // A control drawn during a frame.
        public class Control
        {
            public string Kind { get; internal set; }
            public string Text { get; internal set; }
            public Rect Rect { get; internal set; }
        }

        private static GUISkin currentSkin;
        private static GUISkin defaultSkin = new GUISkin { name = "Default" };
        private static readonly Stack<Vector2> offsets = new Stack<Vector2>();
        private static List<Control> drawing = new List<Control>();
        private static List<Control> drawn = new List<Control>();
        private static Vector2? clickNextFrame;
        private static Vector2? click;

        public static GUISkin skin
        {
            get { return currentSkin ?? defaultSkin; }
            set { currentSkin = value; }
        }

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static int depth { get; set; }

        // Host: the controls drawn during the last completed frame.
        public static List<Control> Drawn { get { return drawn; } }

        // Host: IMGUI coordinates (y down), delivered in the next frame's OnGUI pass.
        public static void Click(Vector2 point)
        {
            clickNextFrame = point;
        }

        public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }

        /// <summary>
        /// The style argument is ignored here, while Unity draws the button with it.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style) { return Pressable("Button", position, text); }

        public static bool Button(Rect position, Texture image) { return Button(position, image, skin.button); }

        public static bool Button(Rect position, Texture image, GUIStyle style) { return Pressable("Button", position, NameOf(image)); }


        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text); }


        public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, NameOf(image)); }

        public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, NameOf(image)); }

        // A click inside sets the value from its x position.
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Rect absolute = Absolute(position);
            if (click.HasValue && absolute.ContainsPoint(click.Value))
            {
                float t = absolute.width == 0f ? 0f : (click.Value.x - absolute.x) / absolute.width;
                value = leftValue + Mathf.Clamp(t, 0f, 1f) * (rightValue - leftValue);
                click = null;
            }
            Add("Slider", absolute, value.ToString("0.###", CultureInfo.InvariantCulture));
            return value;
        }

        public static void BeginGroup(Rect position)
        {
            // This only shifts later controls by the group's corner. Unlike Unity's group, nothing
            // is clipped to position, so a child outside the group's rect is still recorded and
            // can still take a click.
            offsets.Push(CurrentOffset + new Vector2(position.x, position.y));
        }

        public static void EndGroup()
        {
            if (offsets.Count > 0) offsets.Pop();
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            // The view rect and the scrollbar flags are ignored, and the scroll position comes
            // back unchanged. Unity instead clips to the view and returns the position as moved by
            // the user's scrolling.
            offsets.Push(CurrentOffset + new Vector2(position.x, position.y) - scrollPosition);
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            if (offsets.Count > 0) offsets.Pop();
        }

        internal static void BeginFrame()
        {
            click = clickNextFrame;
            clickNextFrame = null;
            drawing = new List<Control>();
            color = Color.white;
            backgroundColor = Color.white;
            depth = 0;
        }

        // One OnGUI call per enabled script, each starting with the default skin and no groups.
        internal static void RunOnGUI()
        {
            // Unity calls OnGUI once per GUI event, usually several times a frame for layout and
            // repaint. Here each script gets exactly one call a frame, so the host's click is
            // offered to controls in that single pass only.
            foreach (Component c in EnginePlayer.components.ToArray())
            {
                if (!(c is MonoBehaviour) || !Lifecycle.CanRun(c)) continue;
                currentSkin = null;
                offsets.Clear();
                Lifecycle.Send(c, "OnGUI");
            }
            offsets.Clear();
            click = null;
            drawn = drawing;
        }

        internal static void Reset()
        {
            currentSkin = null;
            defaultSkin = new GUISkin { name = "Default" };
            offsets.Clear();
            drawing = new List<Control>();
            drawn = new List<Control>();
            clickNextFrame = null;
            click = null;
            color = Color.white;
            backgroundColor = Color.white;
            depth = 0;
        }

        private static Vector2 CurrentOffset { get { return offsets.Count > 0 ? offsets.Peek() : Vector2.zero; } }

        private static Rect Absolute(Rect r)
        {
            Vector2 o = CurrentOffset;
            return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
        }

        private static bool Pressable(string kind, Rect position, string text)
        {
            Rect absolute = Absolute(position);
            Add(kind, absolute, text);
            if (click.HasValue && absolute.ContainsPoint(click.Value))
            {
                click = null;
                return true;
            }
            return false;
        }

        private static void Record(string kind, Rect position, string text)
        {
            Add(kind, Absolute(position), text);
        }

        private static void Add(string kind, Rect absolute, string text)
        {
            drawing.Add(new Control { Kind = kind, Text = text ?? "", Rect = absolute });
        }

        private static string NameOf(Texture image) { return image == null ? "" : image.name; }
    }
}
