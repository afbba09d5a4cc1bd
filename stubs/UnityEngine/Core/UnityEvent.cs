// Stand-in for the engine's UnityEngine.Events: UnityAction delegates and UnityEvent with its
// persistent (inspector-wired) calls, which the host adds when it builds a scene, and runtime
// listeners. Invoke calls the persistent calls first, then the runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Delegate> persistent = new List<Delegate>();
        private List<Delegate> runtime = new List<Delegate>();

        /// <summary>What the inspector would wire: the host adds these when it builds a scene, and Instantiate copies them.</summary>
        public void AddPersistentListener(Delegate call)
        {
            persistent.Add(call);
        }

        protected void Add(Delegate call)
        {
            runtime.Add(call);
        }

        protected void Remove(Delegate call)
        {
            var index = runtime.LastIndexOf(call);
            if (index >= 0)
            {
                runtime.RemoveAt(index);
            }
        }

        protected IEnumerable<Delegate> Calls()
        {
            return persistent.Concat(runtime).ToList();
        }

        /// <summary>A copy for an instantiated object: persistent calls aimed at the original's objects are aimed at their copies.</summary>
        internal UnityEventBase CopyFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.runtime = new List<Delegate>();
            copy.persistent = persistent.Select(d =>
            {
                var target = d.Target as Object;
                Object mapped;
                return target != null && map.TryGetValue(target, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d;
            }).ToList();
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Calls())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls())
            {
                call(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            Add(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in Calls())
            {
                call(arg0, arg1);
            }
        }
    }
}
