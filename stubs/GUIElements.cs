// Stand-in for the Unity engine's legacy screen overlays (UnityEngine.GUITexture, GUIText). Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine
{
    public sealed class GUITexture : Behaviour
    {
        public GUITexture()
        {
            color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }

        public Texture texture { get; set; }
        public Rect pixelInset { get; set; }
        public Color color { get; set; }
    }

    public sealed class GUIText : Behaviour
    {
        private Material textMaterial;

        public string text { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor anchor { get; set; }

        public Material material
        {
            get { return textMaterial ?? (textMaterial = new Material()); }
        }
    }
}
