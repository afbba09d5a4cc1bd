// Stand-in for the engine's UnityEngine.Object: name, identity, destroyed objects comparing equal to
// null, Destroy at the end of the frame, Instantiate as a copy of an object and its components'
// serialized fields, and FindObjectOfType(s) over the active objects of the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        private readonly int instanceId = ++nextId;
        private string objectName = "";

        internal bool destroyed;

        /// <summary>
        /// Getting or setting the name of a destroyed object works in this stub, unlike Unity,
        /// which throws a MissingReferenceException.
        /// </summary>
        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (other != null && o == null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        /// <summary>
        /// This stub ignores the target, unlike Unity, which moves the target's root object into a
        /// scene that is kept when other scenes load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // One scene is loaded per run: nothing is unloaded, so there is nothing to keep.
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.FindObjects(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        private static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            // A null original makes this line throw a NullReferenceException in this stub, and a
            // destroyed original is copied as if alive; Unity's Instantiate throws an
            // ArgumentException for both.
            var sourceObject = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyHierarchy(sourceObject, map);
            copy.name = sourceObject.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                CopySerializedFields(pair.Key, pair.Value, map);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            Engine.Activate(copy);
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.SetActiveWithoutNotice(source.activeSelf);
            map[source] = copy;
            foreach (var component in source.components)
            {
                var componentCopy = component is Transform ? copy.ReplaceTransform(component.GetType()) : copy.AddComponentDeferred(component.GetType());
                map[component] = componentCopy;
                var behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    ((Behaviour)componentCopy).SetEnabledWithoutNotice(behaviour.enabled);
                }
            }
            var sourceTransform = source.transform;
            copy.transform.localPosition = sourceTransform.localPosition;
            copy.transform.localRotation = sourceTransform.localRotation;
            copy.transform.localScale = sourceTransform.localScale;
            foreach (Transform child in sourceTransform)
            {
                CopyHierarchy(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map)
        {
            // The engine's own components (a collider's size, say) keep their state in fields of
            // their own, which a copy takes as well.
            var engineFields = new List<FieldInfo>();
            for (var type = source.GetType(); source is Component && !(source is Transform) && type != typeof(Component); type = type.BaseType)
            {
                if (type.Assembly == typeof(Object).Assembly)
                {
                    engineFields.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
            }
            foreach (var field in Serialization.SerializedFields(source.GetType()).Union(engineFields))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            var unityObject = value as Object;
            if (unityObject != null)
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            var array = value as Array;
            if (array != null)
            {
                var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return arrayCopy;
            }
            var list = value as IList;
            if (list != null)
            {
                var listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    listCopy.Add(CopyValue(item, map));
                }
                return listCopy;
            }
            if (value.GetType().IsValueType)
            {
                return value;
            }
            var events = value as Events.UnityEventBase;
            if (events != null)
            {
                return events.CopyFor(map);
            }
            var objectCopy = Activator.CreateInstance(value.GetType(), true);
            CopySerializedFields(value, objectCopy, map);
            return objectCopy;
        }
    }
}
