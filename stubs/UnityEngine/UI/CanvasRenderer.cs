// Stand-in for the engine's CanvasRenderer: the alpha a UI graphic is drawn with. A cross-fade
// started by Graphic.CrossFadeAlpha runs linearly over its duration; the current alpha is worked
// out from the clock when read. SetAlpha ends a running fade.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private float fromAlpha = 1f;
        private float toAlpha = 1f;
        private float fadeStart;
        private float fadeDuration;
        private bool fadeIgnoresTimeScale;

        public float GetAlpha()
        {
            if (fadeDuration <= 0f)
            {
                return toAlpha;
            }
            var progress = (Now(fadeIgnoresTimeScale) - fadeStart) / fadeDuration;
            return Mathf.Lerp(fromAlpha, toAlpha, progress);
        }

        public void SetAlpha(float alpha)
        {
            fromAlpha = toAlpha = alpha;
            fadeDuration = 0f;
        }

        internal void FadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fromAlpha = GetAlpha();
            toAlpha = alpha;
            fadeStart = Now(ignoreTimeScale);
            fadeDuration = duration;
            fadeIgnoresTimeScale = ignoreTimeScale;
        }

        private static float Now(bool ignoreTimeScale)
        {
            return ignoreTimeScale ? Time.unscaledTime : Time.time;
        }
    }
}
