// Stand-in for the Unity engine's rendering assets and components (UnityEngine.Texture, Texture2D, TextureFormat, Font,
// Material, Renderer, Camera, RenderSettings). Nothing is drawn. Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture : Object
    {
        internal int pixelWidth;
        internal int pixelHeight;

        public int width { get { return pixelWidth; } }
        public int height { get { return pixelHeight; } }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            pixelWidth = width;
            pixelHeight = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        // There is no screen to read; the texture stays blank.
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        // A blank texture has no image data.
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public sealed class Font : Object
    {
        public Font() { }

        public Font(string name)
        {
            this.name = name;
        }
    }

    public class Material : Object
    {
        internal Material()
        {
            color = Color.white;
        }

        public Color color { get; set; }

        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        private Material rendererMaterial;

        public bool enabled { get; set; } = true;

        public Material material
        {
            get { return rendererMaterial ?? (rendererMaterial = new Material()); }
        }
    }

    public sealed class Camera : Behaviour
    {
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }

        internal static void Reset()
        {
            skybox = null;
        }
    }
}
