// Stand-in for the Unity engine player's main loop, scenes and object registry. Driven by the host and the tests.
// Not the engine: just enough for the game's scripts to run here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class EnginePlayer
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static bool building;
        internal static long frameCount;
        internal static bool quit;

        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static long nextOrder;
        private static int loadedIndex = -1;
        private static int pendingLoad = -1;

        // Build index = order of AddScene calls.
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // Loads build index 0 at once.
        public static void Start()
        {
            LoadNow(0, false);
        }

        // One frame: 1/30 s * Time.timeScale of game time, no waiting.
        public static void Frame()
        {
            frameCount++;
            Time.frameDelta = Time.FrameLength * Time.timeScale;
            Time.frameTime += Time.frameDelta;
            Time.unscaledFrameTime += Time.FrameLength;
            Input.BeginFrame();
            GUI.BeginFrame();

            Lifecycle.RunStarts();
            if (Time.timeScale > 0f)
            {
                // Fixed steps catch up to the frame's game time with no cap on how many run in one
                // frame, while Unity bounds the catch-up through Time.maximumDeltaTime.
                while (Time.fixedTime + Time.fixedDeltaTime <= Time.frameTime + 1e-6)
                {
                    Time.fixedTime += Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    try
                    {
                        Lifecycle.SendToRunning("FixedUpdate");
                    }
                    finally
                    {
                        Time.inFixedStep = false;
                    }
                }
                // Trigger checks run once, after all of this frame's fixed steps, while Unity's
                // physics sends its trigger messages after each fixed step.
                Physics.UpdateTriggers();
            }
            Lifecycle.SendToRunning("Update");
            Coroutines.Resume(false);
            Lifecycle.SendToRunning("LateUpdate");
            GUI.RunOnGUI();
            Coroutines.Resume(true);
            DestroyQueued();
            if (pendingLoad >= 0) LoadNow(pendingLoad, true);
        }

        // seconds*30 frames, each paced to the wall clock; stops early once HasQuit.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 30.0);
            Stopwatch clock = Stopwatch.StartNew();
            for (int i = 0; i < frames && !quit; i++)
            {
                Frame();
                double due = (i + 1) * Time.FrameLength * 1000.0;
                double wait = due - clock.Elapsed.TotalMilliseconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromMilliseconds(wait));
            }
        }

        // Application.Quit was called.
        public static bool HasQuit { get { return quit; } }

        // A fresh player for the next test: no scenes, no objects (persistent too), time 0, timeScale 1, no input, GUI cleared.
        public static void Reset()
        {
            foreach (GameObject go in objects) go.isDestroyed = true;
            foreach (Component c in components) c.isDestroyed = true;
            objects.Clear();
            components.Clear();
            scenes.Clear();
            destroyQueue.Clear();
            Coroutines.Clear();
            building = false;
            frameCount = 0;
            quit = false;
            loadedIndex = -1;
            pendingLoad = -1;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Physics.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Screen.Reset();
            Application.Reset();
            RenderSettings.Reset();
            Facebook.Unity.FB.Reset();
        }

        // Takes go (and its children) out of the scene, like a prefab asset: no lifecycle calls,
        // not found by Find*/physics, keeps activeSelf. Instantiate(prefab) clones it into the current scene.
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.AttachTo(null);
            foreach (GameObject g in go.Hierarchy())
            {
                g.isPrefab = true;
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)c);
                }
            }
            objects.RemoveAll(g => g.isPrefab);
            components.RemoveAll(c => c.owner.isPrefab);
            return go;
        }

        // Scene and persistent root objects.
        public static IEnumerable<GameObject> RootObjects
        {
            get { return objects.FindAll(go => ReferenceEquals(go.transform.parentTransform, null) && !go.isDestroyed); }
        }

        // Name of the loaded scene.
        public static string SceneName
        {
            get { return loadedIndex >= 0 && loadedIndex < scenes.Count ? scenes[loadedIndex].Key : ""; }
        }

        internal static bool IsLoading { get { return pendingLoad >= 0; } }

        internal static long NextOrder() { return ++nextOrder; }

        internal static void RequestLoad(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoad = index;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Exists(queued => ReferenceEquals(queued, obj))) destroyQueue.Add(obj);
        }

        private static void DestroyQueued()
        {
            Object[] queued = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object obj in queued)
            {
                if (!Object.IsAlive(obj)) continue;
                if (obj is GameObject) DestroyNow((GameObject)obj);
                else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
                else if (obj is Component) DestroyComponents(new List<Component> { (Component)obj });
                else obj.isDestroyed = true;
            }
        }

        internal static void DestroyNow(GameObject go)
        {
            List<GameObject> all = go.Hierarchy();
            List<Component> list = new List<Component>();
            foreach (GameObject g in all) list.AddRange(g.components);
            list.Sort((a, b) => a.order.CompareTo(b.order));
            DestroyComponents(list);
            foreach (GameObject g in all) g.isDestroyed = true;
            go.transform.AttachTo(null);
            objects.RemoveAll(g => g.isDestroyed);
        }

        private static void DestroyComponents(List<Component> list)
        {
            foreach (Component c in list)
            {
                if (c.isDestroyed) continue;
                if (c.enableCalled)
                {
                    c.enableCalled = false;
                    c.EngineDisabled();
                    Lifecycle.Send(c, "OnDisable");
                }
                if (c is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)c);
                c.isDestroyed = true;
            }
            foreach (Component c in list)
            {
                c.owner.components.RemoveAll(other => ReferenceEquals(other, c) && !(other is Transform));
            }
            components.RemoveAll(c => c.isDestroyed);
        }

        private static void LoadNow(int index, bool sendLoaded)
        {
            pendingLoad = -1;
            if (index < 0 || index >= scenes.Count) throw new InvalidOperationException("No scene with build index " + index);
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.isDestroyed && ReferenceEquals(go.transform.parentTransform, null) && !go.persistent) DestroyNow(go);
            }
            loadedIndex = index;
            building = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building = false;
            }
            Lifecycle.RefreshAll();
            if (!sendLoaded) return;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && c.awoken && !c.isDestroyed && c.owner.activeInHierarchy) Lifecycle.Send(c, "OnLevelWasLoaded", index);
            }
        }
    }
}
