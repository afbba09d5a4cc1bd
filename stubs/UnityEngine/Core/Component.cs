// Stand-in for the engine's Component, Behaviour and MonoBehaviour: the component's object and
// transform, the enabled flag with OnEnable/OnDisable, coroutines and Invoke by name.
using System;
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject
        {
            get { return gameObjectValue; }
        }

        public Transform transform
        {
            get { return gameObjectValue.transform; }
        }

        public override string name
        {
            get { return gameObjectValue.name; }
            set { gameObjectValue.name = value; }
        }

        public string tag
        {
            get { return gameObjectValue.tag; }
            set { gameObjectValue.tag = value; }
        }

        public bool CompareTag(string value)
        {
            return gameObjectValue.CompareTag(value);
        }

        public T GetComponent<T>()
        {
            return gameObjectValue.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObjectValue.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObjectValue.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObjectValue.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObjectValue.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectValue.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObjectValue.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledValue && gameObjectValue.activeInHierarchy; }
        }

        /// <summary>
        /// Sets the flag without the Engine.EnabledChanged call that the enabled setter makes when
        /// the value changes; the engine's Behaviour has no such member.
        /// </summary>
        internal void SetEnabledWithoutNotice(bool value)
        {
            enabledValue = value;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var routine = (IEnumerator)Messages.Call(this, methodName, value);
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, c => c.MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }
    }
}
