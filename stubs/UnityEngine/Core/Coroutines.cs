// Stand-in for the engine's coroutines: Coroutine, the yield instructions the scripts use, and the
// scheduler that resumes each routine in its phase of the frame (null and 0 next Update,
// WaitForSeconds in scaled time, WaitForSecondsRealtime, WaitForFixedUpdate, nested routines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < until; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal Coroutines.Phase WaitPhase;
        internal float WaitUntilTime;
        internal bool Done;
    }
}

namespace UnityEngine.StandIn
{
    internal static class Coroutines
    {
        internal enum Phase
        {
            Update,
            FixedUpdate
        }

        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear()
        {
            running.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { Owner = owner, MethodName = methodName };
            coroutine.Stack.Push(routine);
            running.Add(coroutine);
            // The engine runs a new coroutine at once, up to its first yield.
            Advance(coroutine);
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var coroutine in running.Where(c => c.Owner == (object)owner && which(c)).ToList())
            {
                coroutine.Done = true;
                running.Remove(coroutine);
            }
        }

        internal static void Resume(Phase phase)
        {
            foreach (var coroutine in running.ToList())
            {
                if (coroutine.Done || coroutine.WaitPhase != phase)
                {
                    continue;
                }
                if (phase == Phase.Update && Time.time < coroutine.WaitUntilTime)
                {
                    continue;
                }
                Advance(coroutine);
            }
        }

        private static void Advance(Coroutine coroutine)
        {
            coroutine.WaitUntilTime = 0f;
            coroutine.WaitPhase = Phase.Update;
            while (coroutine.Stack.Count > 0)
            {
                var top = coroutine.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    coroutine.Stack.Clear();
                    break;
                }
                if (!more)
                {
                    coroutine.Stack.Pop();
                    continue;
                }
                var current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null)
                {
                    coroutine.Stack.Push(nested);
                    continue;
                }
                // A yielded Coroutine, as from yield return StartCoroutine(...), is not an
                // IEnumerator here, so it falls through as a one-frame wait; Unity resumes the
                // outer routine only once that coroutine has finished.
                var seconds = current as WaitForSeconds;
                if (seconds != null)
                {
                    coroutine.WaitUntilTime = Time.time + seconds.seconds;
                }
                else if (current is WaitForFixedUpdate)
                {
                    coroutine.WaitPhase = Phase.FixedUpdate;
                }
                return;
            }
            coroutine.Done = true;
            running.Remove(coroutine);
        }
    }

    /// <summary>Invoke by method name, in scaled time.</summary>
    internal static class Invokes
    {
        private class Call
        {
            public MonoBehaviour Target;
            public string Method;
            public float At;
        }

        private static readonly List<Call> calls = new List<Call>();

        internal static void Clear()
        {
            calls.Clear();
        }

        internal static void Add(MonoBehaviour target, string method, float time)
        {
            calls.Add(new Call { Target = target, Method = method, At = Time.time + time });
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            calls.RemoveAll(c => c.Target == (object)target && c.Method == method);
        }

        internal static void Run()
        {
            foreach (var call in calls.Where(c => c.At <= Time.time).OrderBy(c => c.At).ToList())
            {
                calls.Remove(call);
                if (call.Target.destroyed)
                {
                    continue;
                }
                if (!Messages.Send(call.Target, call.Method, null))
                {
                    Debug.LogError("Trying to Invoke method: " + call.Target.GetType().Name + "." + call.Method + " couldn't be called.");
                }
            }
        }
    }
}
