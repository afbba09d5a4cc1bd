// The engine's player loop, in plain form, for the host that plays the engine's part: the scene's
// objects in creation order, scene load (Awake and OnEnable for all, Start before the first Update),
// activation changes, the frame (fixed steps of scaled time, Update, coroutines, Invoke, LateUpdate,
// OnGUI) and Destroy at the end of the frame. Not part of the engine's own surface.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
        private static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        private static readonly HashSet<Behaviour> onEnableCalled = new HashSet<Behaviour>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static float fixedAccumulator;

        /// <summary>While false the host is building the scene and Awake waits for LoadScene.</summary>
        public static bool Loaded { get; private set; }

        /// <summary>The editor outside play mode: only [ExecuteInEditMode] behaviours get messages and no physics runs.</summary>
        public static bool EditMode { get; set; }

        /// <summary>Run by the physics stand-in after each fixed step's FixedUpdate.</summary>
        public static event Action<float> PhysicsStep = dt => { };

        /// <summary>Runs after Update and the coroutines, before LateUpdate: the host clears the frame's input there.</summary>
        public static event Action FrameEnd = () => { };

        /// <summary>Called by Application.Quit.</summary>
        public static event Action QuitRequested = () => { };

        public static IEnumerable<GameObject> GameObjects
        {
            get { return gameObjects.Where(o => !o.destroyed).ToList(); }
        }

        /// <summary>Forgets every object and restarts time, so the next scene is built from nothing.</summary>
        public static void Reset()
        {
            foreach (var o in gameObjects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            gameObjects.Clear();
            behaviours.Clear();
            awoken.Clear();
            started.Clear();
            onEnableCalled.Clear();
            pendingDestroy.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Time.Reset();
            Screen.SetResolution(1920, 1080, true);
            fixedAccumulator = 0f;
            Loaded = false;
            EditMode = false;
            ResetRequested();
        }

        /// <summary>Other stand-ins forget their static state here.</summary>
        public static event Action ResetRequested = () => { };

        internal static void Register(GameObject o)
        {
            gameObjects.Add(o);
        }

        internal static void Register(Component c)
        {
            var behaviour = c as Behaviour;
            if (behaviour != null)
            {
                behaviours.Add(behaviour);
            }
        }

        /// <summary>Awake and OnEnable on every active component, in creation order.</summary>
        public static void LoadScene()
        {
            Loaded = true;
            foreach (var behaviour in behaviours.ToList())
            {
                if (behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
                {
                    AwakeAndEnable(behaviour);
                }
            }
        }

        internal static void AwakeIfLoaded(Component c)
        {
            var behaviour = c as Behaviour;
            if (Loaded && behaviour != null && behaviour.gameObject.activeInHierarchy)
            {
                AwakeAndEnable(behaviour);
            }
        }

        private static void AwakeAndEnable(Behaviour behaviour)
        {
            if (awoken.Add(behaviour))
            {
                Messages.Send(behaviour, "Awake", null);
            }
            if (behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy && onEnableCalled.Add(behaviour))
            {
                Messages.Send(behaviour, "OnEnable", null);
            }
        }

        private static void Disable(Behaviour behaviour)
        {
            if (onEnableCalled.Remove(behaviour))
            {
                Messages.Send(behaviour, "OnDisable", null);
            }
        }

        internal static void Activate(GameObject o)
        {
            if (!Loaded || !o.activeInHierarchy)
            {
                return;
            }
            foreach (var child in o.SelfAndDescendants().Where(d => d.activeInHierarchy).ToList())
            {
                foreach (var behaviour in child.components.OfType<Behaviour>().ToList())
                {
                    AwakeAndEnable(behaviour);
                }
            }
        }

        internal static void Deactivate(GameObject o)
        {
            foreach (var behaviour in o.components.OfType<Behaviour>().ToList())
            {
                Disable(behaviour);
                Coroutines.Stop(behaviour as MonoBehaviour, c => true);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!Loaded || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (behaviour.enabled)
            {
                AwakeAndEnable(behaviour);
            }
            else
            {
                Disable(behaviour);
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var o in gameObjects.ToList())
            {
                if (o.destroyed || !o.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(o))
                {
                    yield return o;
                }
                foreach (var c in o.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToList())
                {
                    yield return c;
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            var o = obj as GameObject;
            if (o != null)
            {
                foreach (Transform child in o.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var component in o.components.ToList())
                {
                    DestroyComponent(component);
                }
                o.transform.RemoveFromParent();
                o.destroyed = true;
                gameObjects.Remove(o);
                return;
            }
            DestroyComponent((Component)obj);
        }

        private static void DestroyComponent(Component component)
        {
            var behaviour = component as Behaviour;
            if (behaviour != null)
            {
                Disable(behaviour);
                if (awoken.Contains(behaviour))
                {
                    Messages.Send(behaviour, "OnDestroy", null);
                }
                Coroutines.Stop(behaviour as MonoBehaviour, c => true);
                behaviours.Remove(behaviour);
            }
            component.destroyed = true;
            // A Transform passed here is marked destroyed but left in the component list; Unity
            // refuses to destroy a Transform and logs an error.
            if (!(component is Transform))
            {
                component.gameObject.components.Remove(component);
            }
        }

        private static IEnumerable<Behaviour> Running()
        {
            return behaviours.Where(b => b.enabled && !b.destroyed && awoken.Contains(b) && b.gameObject.activeInHierarchy).ToList();
        }

        private static void StartPending()
        {
            foreach (var behaviour in Running().Where(b => !started.Contains(b)))
            {
                // An earlier Start may have hidden this one's object: its Start then waits.
                if (behaviour.isActiveAndEnabled && !behaviour.destroyed && started.Add(behaviour))
                {
                    Messages.Send(behaviour, "Start", null);
                }
            }
        }

        private static void CallAll(string message)
        {
            foreach (var behaviour in Running())
            {
                if (started.Contains(behaviour) && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                {
                    Messages.Send(behaviour, message, null);
                }
            }
        }

        /// <summary>Sends a message to every behaviour that is awake, as the engine sends OnApplicationFocus or OnApplicationQuit.</summary>
        public static void Broadcast(string message, object value)
        {
            foreach (var behaviour in behaviours.Where(b => awoken.Contains(b) && !b.destroyed).ToList())
            {
                Messages.Send(behaviour, message, value);
            }
        }

        /// <summary>Runs one frame of deltaTime seconds of unscaled time.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            StartPending();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && !EditMode)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.InFixedStep(true);
                CallAll("FixedUpdate");
                PhysicsStep(Time.fixedDeltaTime);
                Coroutines.Resume(Coroutines.Phase.FixedUpdate);
                Time.InFixedStep(false);
            }
            StartPending();
            CallAll("Update");
            Invokes.Run();
            Coroutines.Resume(Coroutines.Phase.Update);
            CallAll("LateUpdate");
            // OnGUI is sent once per frame here; Unity may call it several times in a frame, once
            // for each GUI event, layout and repaint among them.
            CallAll("OnGUI");
            FrameEnd();
            foreach (var pending in pendingDestroy.Where(p => p.Value <= Time.time).ToList())
            {
                pendingDestroy.Remove(pending);
                DestroyNow(pending.Key);
            }
        }

        internal static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            QuitRequested();
        }
    }

    /// <summary>Calls a component's message method by name, as the engine does, wherever it is declared.</summary>
    public static class Messages
    {
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo method;
            if (!cache.TryGetValue(key, out method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                        .OrderByDescending(m => m.GetParameters().Length)
                        .FirstOrDefault();
                }
                cache[key] = method;
            }
            return method;
        }

        /// <summary>Calls the method and returns whether there was one; an exception is logged as the engine logs it.</summary>
        public static bool Send(Behaviour target, string name, object value)
        {
            var method = Find(target.GetType(), name);
            if (method == null || Engine.EditMode && !target.GetType().IsDefined(typeof(ExecuteInEditMode), true))
            {
                return false;
            }
            try
            {
                // The return value is dropped, so a message method that returns IEnumerator, such
                // as a coroutine Start, only builds its iterator and its body never runs; Unity
                // starts such a method as a coroutine.
                Invoke(target, method, value);
            }
            catch (Exception e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static object Call(Behaviour target, string name, object value)
        {
            var method = Find(target.GetType(), name);
            if (method == null)
            {
                throw new MissingMethodException(target.GetType().Name, name);
            }
            return Invoke(target, method, value);
        }

        private static object Invoke(Behaviour target, MethodInfo method, object value)
        {
            var parameters = method.GetParameters();
            return method.Invoke(target, parameters.Length == 0 ? null : new[] { value ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) });
        }
    }

    /// <summary>What the engine's serializer gives a new component: every serialized field of a serializable reference type non-null.</summary>
    public static class Serialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (!cache.TryGetValue(type, out fields))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
                }
                cache[type] = fields = list.ToArray();
            }
            return fields;
        }

        public static void FillDefaults(object target)
        {
            FillDefaults(target, 0);
        }

        private static void FillDefaults(object target, int depth)
        {
            foreach (var field in SerializedFields(target.GetType()))
            {
                if (field.GetValue(target) != null)
                {
                    continue;
                }
                var type = field.FieldType;
                object value = null;
                if (type == typeof(string))
                {
                    value = "";
                }
                else if (type.IsArray && type.GetArrayRank() == 1)
                {
                    value = Array.CreateInstance(type.GetElementType(), 0);
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    value = Activator.CreateInstance(type);
                }
                else if (depth < 7 && type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && (type.Attributes & TypeAttributes.Serializable) != 0 && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(type);
                    FillDefaults(value, depth + 1);
                }
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }
    }
}
