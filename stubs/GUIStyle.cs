// Stand-in for the Unity engine's IMGUI look (UnityEngine.GUISkin, GUIStyle, GUIStyleState, RectOffset, TextAnchor).
// Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
    }

    public class RectOffset
    {
        public RectOffset() { }

        // Only the top is read here.
        public RectOffset(int left, int right, int top, int bottom)
        {
            // The left, right and bottom arguments are dropped here, while Unity's RectOffset
            // keeps all four sides.
            this.top = top;
        }

        public int top { get; set; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        private static readonly GUIStyle noStyle = new GUIStyle();

        public GUIStyle()
        {
            normal = new GUIStyleState();
            active = new GUIStyleState();
            padding = new RectOffset();
        }

        public GUIStyle(GUIStyle other)
        {
            font = other.font;
            fontSize = other.fontSize;
            alignment = other.alignment;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
            active = new GUIStyleState { textColor = other.active.textColor, background = other.active.background };
            padding = new RectOffset { top = other.padding.top };
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
            wordWrap = other.wordWrap;
        }

        public static GUIStyle none { get { return noStyle; } }

        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; }
        public GUIStyleState active { get; }
        public RectOffset padding { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool wordWrap { get; set; }
    }

    public sealed class GUISkin : Object
    {
        public GUISkin()
        {
            button = new GUIStyle();
            label = new GUIStyle();
            horizontalSlider = new GUIStyle();
            horizontalSliderThumb = new GUIStyle();
            verticalScrollbar = new GUIStyle();
        }

        /// <summary>
        /// With no setter this font always stays null, whereas Unity's GUISkin.font and its style
        /// properties can all be assigned.
        /// </summary>
        public Font font { get; }
        public GUIStyle button { get; }
        public GUIStyle label { get; }
        public GUIStyle horizontalSlider { get; }
        public GUIStyle horizontalSliderThumb { get; }
        public GUIStyle verticalScrollbar { get; }
    }
}
