// Stand-in for the Unity engine's clock (UnityEngine.Time). Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine
{
    public static class Time
    {
        internal const double FrameLength = 1.0 / 30.0;

        internal static double frameTime;
        internal static double frameDelta;
        internal static double unscaledFrameTime;
        internal static double fixedTime;
        internal static bool inFixedStep;
        private static float scale = 1f;

        // Game time in seconds, scaled by timeScale (the fixed step's time inside FixedUpdate).
        public static float time { get { return (float)current; } }

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : (float)frameDelta; } }

        public static float fixedDeltaTime { get { return 0.02f; } }

        // Game time that ignores timeScale: 1/30 s more each frame.
        public static float unscaledTime { get { return (float)unscaledFrameTime; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static double current { get { return inFixedStep ? fixedTime : frameTime; } }

        internal static void Reset()
        {
            frameTime = 0;
            frameDelta = 0;
            unscaledFrameTime = 0;
            fixedTime = 0;
            inFixedStep = false;
            scale = 1f;
        }
    }
}
