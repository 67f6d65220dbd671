// Stand-in for the Unity engine's application and scene loading (UnityEngine.Application, RuntimePlatform, AsyncOperation).
// Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    public static class Application
    {
        private static RuntimePlatform? runtimePlatform;

        // From UNITY_PLATFORM (a RuntimePlatform name), Android by default.
        public static RuntimePlatform platform
        {
            get
            {
                if (runtimePlatform == null)
                {
                    RuntimePlatform chosen;
                    string setting = System.Environment.GetEnvironmentVariable("UNITY_PLATFORM");
                    runtimePlatform = System.Enum.TryParse(setting, out chosen) ? chosen : RuntimePlatform.Android;
                }
                return runtimePlatform.Value;
            }
        }

        // True from a load request until the scene is replaced at the end of the frame.
        public static bool isLoadingLevel { get { return EnginePlayer.IsLoading; } }

        public static void LoadLevel(string name) { EnginePlayer.RequestLoad(name); }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            EnginePlayer.RequestLoad(levelName);
            return new AsyncOperation();
        }

        public static void Quit()
        {
            EnginePlayer.quit = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        internal static void Reset()
        {
            runtimePlatform = null;
        }
    }
}
