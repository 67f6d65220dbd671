// Stand-in for the Unity engine's script messages (Awake, OnEnable, Start, Update, ... called by name).
// Not the engine: just enough for the game's scripts to run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        // A method of the script's own classes (private ones too) by name and parameter count.
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(AnyInstance))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        // Calls the message on a script; a thrown exception is logged and the game goes on, as in Unity.
        internal static void Send(Component c, string message, params object[] args)
        {
            MonoBehaviour script = c as MonoBehaviour;
            if (script == null) return;
            MethodInfo method = FindMethod(c.GetType(), message, args.Length);
            if (method == null) return;
            try
            {
                object result = method.Invoke(c, args);
                if (result is IEnumerator) script.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
        }

        internal static bool CanRun(Component c)
        {
            return !c.isDestroyed && c.started && c.enableCalled;
        }

        // Brings Awake/OnEnable/OnDisable up to date for an object and its descendants.
        internal static void Refresh(GameObject root)
        {
            if (EnginePlayer.building || root.isPrefab) return;
            List<Component> list = new List<Component>();
            foreach (GameObject go in root.Hierarchy()) list.AddRange(go.components);
            list.Sort((a, b) => a.order.CompareTo(b.order));
            foreach (Component c in list) RefreshComponent(c);
        }

        internal static void RefreshAll()
        {
            foreach (Component c in EnginePlayer.components.ToArray()) RefreshComponent(c);
        }

        internal static void RefreshComponent(Component c)
        {
            if (EnginePlayer.building || c.isDestroyed || c.owner.isPrefab) return;
            GameObject go = c.owner;
            if (!c.awoken && go.activeInHierarchy)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            bool shouldBeEnabled = c.awoken && !c.isDestroyed && go.activeInHierarchy && c.IsEnabled;
            if (shouldBeEnabled && !c.enableCalled)
            {
                c.enableCalled = true;
                Send(c, "OnEnable");
            }
            else if (!shouldBeEnabled && c.enableCalled)
            {
                c.enableCalled = false;
                c.EngineDisabled();
                Send(c, "OnDisable");
            }
            if (!go.activeInHierarchy && c is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)c);
        }

        // Start for every enabled script not started yet (also those added during this pass).
        internal static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Component> pending = EnginePlayer.components.FindAll(c => !c.started && c.enableCalled && !c.isDestroyed);
                if (pending.Count == 0) return;
                foreach (Component c in pending)
                {
                    if (c.started || !c.enableCalled || c.isDestroyed) continue;
                    c.started = true;
                    Send(c, "Start");
                }
            }
        }

        // A per-frame message to every started, active and enabled script, in creation order.
        internal static void SendToRunning(string message)
        {
            foreach (Component c in EnginePlayer.components.ToArray())
            {
                if (c is MonoBehaviour && CanRun(c)) Send(c, message);
            }
        }

        // A message to the scripts on one object; like Unity's, it also reaches disabled scripts.
        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && c.awoken && !c.isDestroyed && go.activeInHierarchy) Send(c, message, args);
            }
        }
    }
}
