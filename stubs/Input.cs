// Stand-in for the Unity engine's input (UnityEngine.Input, Touch, TouchPhase, KeyCode, Gyroscope), fed by the host.
// Not the engine: just enough for the game's scripts to run here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        D = 100,
        H = 104,
        Q = 113,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        // Nothing turns here: always zero.
        public Vector3 rotationRate { get; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressedNextFrame = new HashSet<KeyCode>();
        private static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]>();
        private static Touch[] currentTouches = new Touch[0];
        private static readonly Gyroscope gyroscope = new Gyroscope();

        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

        public static int touchCount { get { return currentTouches.Length; } }

        // Nothing tilts here: always zero.
        public static Vector3 acceleration { get; }

        public static Gyroscope gyro { get { return gyroscope; } }

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

        // The default axes: arrows and WASD; other axes read 0.
        public static float GetAxisRaw(string axisName)
        {
            if (axisName == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
            return 0f;
        }

        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        // Host: GetKeyDown/GetKey true during the next frame only.
        public static void PressKey(KeyCode key)
        {
            pressedNextFrame.Add(key);
        }

        // Host: one finger (screen pixels, y up): Began at `from` next frame, Moved to the midpoint
        // the frame after, Ended at `to` the frame after that.
        public static void Swipe(Vector2 from, Vector2 to)
        {
            Vector2 mid = (from + to) / 2f;
            touchFrames.Enqueue(new[] { new Touch { fingerId = 0, position = from, deltaPosition = Vector2.zero, phase = TouchPhase.Began } });
            touchFrames.Enqueue(new[] { new Touch { fingerId = 0, position = mid, deltaPosition = mid - from, phase = TouchPhase.Moved } });
            touchFrames.Enqueue(new[] { new Touch { fingerId = 0, position = to, deltaPosition = to - mid, phase = TouchPhase.Ended } });
        }

        internal static void BeginFrame()
        {
            pressed.Clear();
            pressed.UnionWith(pressedNextFrame);
            pressedNextFrame.Clear();
            currentTouches = touchFrames.Count > 0 ? touchFrames.Dequeue() : new Touch[0];
        }

        internal static void Reset()
        {
            pressed.Clear();
            pressedNextFrame.Clear();
            touchFrames.Clear();
            currentTouches = new Touch[0];
        }

        private static float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2)
        {
            float value = 0f;
            if (pressed.Contains(plus) || pressed.Contains(plus2)) value += 1f;
            if (pressed.Contains(minus) || pressed.Contains(minus2)) value -= 1f;
            return value;
        }
    }
}
