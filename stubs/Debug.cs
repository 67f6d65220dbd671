// Stand-in for the Unity engine's log (UnityEngine.Debug): one line per message on standard output.
// Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine
{
    public static class Debug
    {
        private static readonly object gate = new object();

        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Write(Text(message)); }

        public static void LogWarning(object message) { Write("Warning: " + Text(message)); }

        public static void LogError(object message) { Write("Error: " + Text(message)); }

        // No drawing here.
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        // The editor's pause button; nothing to pause here.
        public static void Break() { }

        internal static void LogException(System.Exception e) { Write("Exception: " + e); }

        private static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        private static void Write(string line)
        {
            lock (gate) System.Console.Out.WriteLine(line);
        }
    }
}
