// Stand-in for the engine's GameObject: name, layer, tag, active state (inactive parents hide their
// children), its components, Find by name among active objects and SendMessage by name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool activeSelfValue = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            components.Add(new Transform { gameObjectValue = this });
            Engine.Register(this);
        }

        /// <summary>
        /// Any value is kept here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                var parent = transform.parent;
                return activeSelfValue && !destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue)
            {
                return;
            }
            var before = SelfAndDescendants().Where(o => o.activeInHierarchy).ToList();
            activeSelfValue = value;
            if (value)
            {
                Engine.Activate(this);
            }
            else
            {
                foreach (var o in before)
                {
                    Engine.Deactivate(o);
                }
            }
        }

        internal void SetActiveWithoutNotice(bool value)
        {
            activeSelfValue = value;
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transform)
            {
                foreach (var o in child.gameObject.SelfAndDescendants())
                {
                    yield return o;
                }
            }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return ReplaceTransform(type);
            }
            var component = AddComponentDeferred(type);
            Engine.AwakeIfLoaded(component);
            return component;
        }

        internal Component AddComponentDeferred(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var requiredType in new[] { require.m_Type0, require.m_Type1 }.Where(t => t != null))
                {
                    if (GetComponent(requiredType) == null)
                    {
                        AddComponent(requiredType);
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObjectValue = this;
            Serialization.FillDefaults(component);
            components.Add(component);
            Engine.Register(component);
            return component;
        }

        /// <summary>The engine gives a UI object a RectTransform in place of its Transform.</summary>
        internal Transform ReplaceTransform(Type type)
        {
            var old = transform;
            if (old.GetType() == type)
            {
                return old;
            }
            var replacement = (Transform)Activator.CreateInstance(type, true);
            replacement.gameObjectValue = this;
            replacement.TakeOver(old);
            components[0] = replacement;
            return replacement;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return SelfAndDescendants().Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Parents are searched whether or not they are active; Unity's GetComponentInParent
            // skips components on inactive objects unless includeInactive is true.
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                received |= Messages.Send(behaviour, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            var path = name.Trim('/').Split('/');
            foreach (var o in Engine.GameObjects.Where(o => o.activeInHierarchy && o.name == path[path.Length - 1]))
            {
                var t = o.transform;
                var matches = true;
                for (var i = path.Length - 2; i >= 0 && matches; i--)
                {
                    t = t.parent;
                    matches = t != null && t.name == path[i];
                }
                if (matches)
                {
                    return o;
                }
            }
            return null;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
