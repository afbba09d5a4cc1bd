// Stand-in for the engine's Animator: no state machine runs; it holds the parameters the scripts
// set by name (a trigger stays set, as no transition consumes it), readable with GetFloat and GetBool.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        /// <summary>The value last set, or 0 for a parameter never set.</summary>
        public float GetFloat(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is float ? (float)value : 0f;
        }

        /// <summary>Whether a bool parameter is set, or a trigger has been set.</summary>
        public bool GetBool(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is bool && (bool)value;
        }
    }
}
