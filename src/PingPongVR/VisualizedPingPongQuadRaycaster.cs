/*
 * Adds a fading visual to the quad raycaster. Visible tweens the material's _Alpha toward MaxAlpha
 * or zero, and each tween tick writes back the clamped value. The renderer is turned off once
 * alpha is near zero. Awake starts a fade to hidden.
 */
using Ru.Mirefen.AirhockeyVR;

using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
    public class VisualizedPingPongQuadRaycaster : PingPongQuadRaycaster
    {
        public float MaxAlpha = 0.5f;
        public float Speed = 3f;

        public bool Visible
        {
            get
            {
                // Stays true during a fade-out until alpha drops to about zero.
                return targetRender.enabled;
            }
            set
            {
                floatTweener.Tween(Alpha, value ? MaxAlpha : 0f, Speed);
            }
        }

        private Renderer targetRender;
        private ThirtyFPSFloatTweener floatTweener;

        private Material targetMaterial;

        private float Alpha
        {
            get
            {
                return targetMaterial.GetFloat("_Alpha");
            }

            set
            {
                // Alpha at or below 0.0001 counts as hidden, so the renderer is skipped entirely.
                targetRender.enabled = System.Math.Abs(value) > 0.0001f;
                targetMaterial.SetFloat("_Alpha", value);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            targetRender = GetComponent<Renderer>();
            targetMaterial = targetRender.material;
            floatTweener = ThirtyFPSFloatTweener.CreateTweener();
            floatTweener.OnTick += OnTick;
            Visible = false;
        }

        private void OnTick(float alpha)
        {
            Alpha = Mathf.Clamp(alpha, 0f, MaxAlpha);
        }
    }
}
