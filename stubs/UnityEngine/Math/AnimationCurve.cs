// Stand-in for the engine's AnimationCurve: keys over time, evaluated linearly between keys (tangents ignored).
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Keys = new Keyframe[0];

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // Kept sorted by time.
        public Keyframe[] keys
        {
            get => (Keyframe[])m_Keys.Clone();
            set => m_Keys = TimeKeys.Sorted(value, k => k.time);
        }

        // 0 with no keys; the first/last value before/after the keys; linear in between.
        public float Evaluate(float time) => m_Keys.Length == 0 ? 0f : TimeKeys.Blend(m_Keys, time, k => k.time, k => k.value, Mathf.Lerp);
    }
}
