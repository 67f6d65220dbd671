// Stand-in for the Unity engine's screen size (UnityEngine.Screen), from SCREEN_WIDTH / SCREEN_HEIGHT (default 1080 x 1920).
// Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine
{
    public static class Screen
    {
        private static int? screenWidth;
        private static int? screenHeight;

        public static int width
        {
            get { return (screenWidth ?? (screenWidth = Setting("SCREEN_WIDTH", 1080))).Value; }
        }

        public static int height
        {
            get { return (screenHeight ?? (screenHeight = Setting("SCREEN_HEIGHT", 1920))).Value; }
        }

        internal static void Reset()
        {
            screenWidth = null;
            screenHeight = null;
        }

        private static int Setting(string variable, int fallback)
        {
            int value;
            return int.TryParse(System.Environment.GetEnvironmentVariable(variable), out value) && value > 0 ? value : fallback;
        }
    }
}
