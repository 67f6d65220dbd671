// Stand-in for the Unity engine's asset loading (UnityEngine.Resources): Resources/<name>.<ext> under the program's
// folder gives a blank asset of the type the extension names. Not the engine: just enough for the game's scripts to run here.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The same asset each time, as in Unity; null when there is no such file.
        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset)) return asset;
            asset = Create(path);
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                loaded[path] = asset;
            }
            return asset;
        }

        internal static void Reset()
        {
            loaded.Clear();
        }

        private static Object Create(string path)
        {
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources");
            if (File.Exists(Path.Combine(folder, path + ".png"))) return new Texture2D(1, 1);
            if (File.Exists(Path.Combine(folder, path + ".guiskin"))) return new GUISkin();
            if (File.Exists(Path.Combine(folder, path + ".ttf"))) return new Font();
            if (File.Exists(Path.Combine(folder, path + ".mat"))) return new Material();
            if (File.Exists(Path.Combine(folder, path + ".wav"))) return new AudioClip();
            return null;
        }
    }
}
