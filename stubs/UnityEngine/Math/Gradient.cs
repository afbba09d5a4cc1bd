// Stand-in for the engine's Gradient: colour and alpha keys over 0..1, blended linearly (default: opaque white).
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        // Kept sorted by time.
        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            set => m_ColorKeys = TimeKeys.Sorted(value, k => k.time);
        }

        // Colour from the colour keys, alpha from the alpha keys; clamped to the first/last key outside them.
        public Color Evaluate(float time)
        {
            var c = m_ColorKeys.Length > 0 ? TimeKeys.Blend(m_ColorKeys, time, k => k.time, k => k.color, Color.Lerp) : Color.white;
            var alpha = m_AlphaKeys.Length > 0 ? TimeKeys.Blend(m_AlphaKeys, time, k => k.time, k => k.alpha, Mathf.Lerp) : 1f;
            return new Color(c.r, c.g, c.b, alpha);
        }
    }
}
