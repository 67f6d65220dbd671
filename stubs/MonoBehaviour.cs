// Stand-in for the Unity engine's script base class (UnityEngine.MonoBehaviour). Not the engine: just enough for the game's scripts to run here.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartByName(methodName, null, false);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartByName(methodName, value, true);
        }

        // Stops every coroutine of this behaviour that was started by that method name.
        public void StopCoroutine(string methodName)
        {
            Coroutines.StopByName(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        private Coroutine StartByName(string methodName, object value, bool hasValue)
        {
            MethodInfo method = Lifecycle.FindMethod(GetType(), methodName, hasValue ? 1 : 0);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            object routine;
            try
            {
                routine = method.Invoke(this, hasValue ? new object[] { value } : new object[0]);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            if (!(routine is IEnumerator))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: it does not return IEnumerator");
                return null;
            }
            return Coroutines.Start(this, (IEnumerator)routine, methodName);
        }
    }
}
