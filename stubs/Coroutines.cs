// Stand-in for the Unity engine's coroutines (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame).
// Not the engine: just enough for the game's scripts to run here.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal object waitingFor;
        internal double resumeAt;
        internal long yieldFrame;
        internal bool yieldedAtEndOfFrame;

        internal Coroutine() { }
    }

    // Runs coroutines: the body up to the first yield at once, then resumed by the player loop.
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        private static bool inEndOfFramePhase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!Object.IsAlive(owner) || routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void StopByName(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in running)
            {
                if (ReferenceEquals(co.owner, owner) && co.methodName == methodName) co.finished = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running)
            {
                if (ReferenceEquals(co.owner, owner)) co.finished = true;
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }

        // Resumes every coroutine whose wait is over. endOfFrame: the pass after OnGUI.
        internal static void Resume(bool endOfFrame)
        {
            inEndOfFramePhase = endOfFrame;
            foreach (Coroutine co in running.ToArray())
            {
                if (co.finished) continue;
                if (!Object.IsAlive(co.owner) || !co.owner.gameObject.activeInHierarchy)
                {
                    co.finished = true;
                    continue;
                }
                if (IsReady(co, endOfFrame)) Step(co);
            }
            inEndOfFramePhase = false;
            running.RemoveAll(c => c.finished);
        }

        private static bool IsReady(Coroutine co, bool endOfFrame)
        {
            long frame = EnginePlayer.frameCount;
            if (co.waitingFor is WaitForEndOfFrame)
                return endOfFrame && !(co.yieldFrame == frame && co.yieldedAtEndOfFrame);
            if (endOfFrame || co.yieldFrame >= frame) return false;
            if (co.waitingFor is WaitForSeconds) return Time.current + 1e-4 >= co.resumeAt;
            if (co.waitingFor is WWW) return ((WWW)co.waitingFor).isDone;
            if (co.waitingFor is Coroutine) return ((Coroutine)co.waitingFor).finished;
            return true;
        }

        // Runs the coroutine until its next yield (nested enumerators run in place).
        private static void Step(Coroutine co)
        {
            while (!co.finished)
            {
                if (co.stack.Count == 0)
                {
                    co.finished = true;
                    return;
                }
                IEnumerator current = co.stack.Peek();
                bool moved;
                try
                {
                    moved = current.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    co.finished = true;
                    return;
                }
                if (co.finished) return;
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                object yielded = current.Current;
                if (yielded is IEnumerator)
                {
                    co.stack.Push((IEnumerator)yielded);
                    continue;
                }
                co.waitingFor = yielded;
                co.yieldFrame = EnginePlayer.frameCount;
                co.yieldedAtEndOfFrame = inEndOfFramePhase;
                if (yielded is WaitForSeconds) co.resumeAt = Time.current + ((WaitForSeconds)yielded).seconds;
                return;
            }
        }
    }
}
