/*
 * Fades the racket's material with the cursor. While the cursor is visible, the shader's _Alpha
 * property is tweened down to MinAlpha, and it returns to 1 when the cursor hides. Awake creates
 * the material reference and the tweener before Start applies the first fade and subscribes to
 * visibility changes.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.Utility.Tweeners;
using UnityEngine;
using Cursor = Ru.Mirefen.AirhockeyVR.Cursor;

namespace Ru.Mirefen.PingPongVR
{
    public class RacketPlayerAlpha : MonoBehaviour
    {
        public float MinAlpha = 0.3f;
        public float FadeSpeed = 3.0f;

        private Material targetMaterial;
        private CommonFloatTweener tweener;

        public float Alpha
        {
            get
            {
                return targetMaterial.GetFloat("_Alpha");
            }
            set
            {
                targetMaterial.SetFloat("_Alpha", value);
            }
        }

        private void Awake()
        {
            // Renderer.material returns a per-renderer instance, so the fade affects only this
            // racket's renderer.
            targetMaterial = GetComponentInChildren<Renderer>().material;
            tweener = CommonFloatTweener.CreateTweener();
            tweener.OnTick += OnTick;
        }

        private void OnTick(float alpha)
        {
            Alpha = alpha;
        }

        private void Start()
        {
            ApplyAlpha();
            Cursor.Instance.OnVisibilityChange += OnCursorVisibilityChange;
        }

        private void OnCursorVisibilityChange(bool visibility)
        {
            ApplyAlpha();
        }

        private void ApplyAlpha()
        {
            // Each tween starts from the current alpha, so a visibility change mid-fade continues
            // from where the fade is.
            tweener.Tween(Alpha, Cursor.Instance.Visibility ? MinAlpha : 1, FadeSpeed);
        }
    }
}
