/*
 * Fades a UI object and its CanvasRenderers in when it is enabled and out when it is disabled,
 * building on BaseAppearance's delayed callbacks. Appearance or Disappearance sets a fading
 * direction, and Update then steps a shared alpha each frame until it reaches 1 or 0. At the end
 * it clears isProcessing. For a fade-out it then deactivates the object with lockFlag raised, so
 * this final SetActive does not start a new fade.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AdvancedUI
{
    public class FadingAppearance : BaseAppearance
    {
        public float Speed = 1.0f;

        private enum FadingType
        {
            None, Appearance, Disappearance
        }

        private FadingType fadingType;

        /// <summary>
        /// Alpha is read only from the first collected renderer (the object's own, if it has one)
        /// and taken as the alpha of all of them.
        /// </summary>
        private float CurrentAlpha
        {
            get
            {
                return canvases[0].GetAlpha();
            }
        }

        protected override void Appearance()
        {
            base.Appearance();
            Debug.Log("Appearance");
            fadingType = FadingType.Appearance;
        }

        protected override void Disappearance()
        {
            base.Disappearance();
            Debug.Log("Disappearance");
            fadingType = FadingType.Disappearance;
            // Disappearance follows a disable, so the object is reactivated to keep Update running
            // for the fade-out.
            gameObject.SetActive(true);
        }

        private List<CanvasRenderer> canvases;

        protected override void Awake()
        {
            canvases = new List<CanvasRenderer>();
            var canvas = gameObject.GetComponent<CanvasRenderer>();
            if (canvas)
                canvases.Add(canvas);
            canvases.AddRange(gameObject.GetComponentsInChildren<CanvasRenderer>());
        }

        protected override void Update()
        {
            base.Update();
            if (fadingType == FadingType.Appearance)
            {
                gameObject.SetActive(true);
                if (CurrentAlpha < 1f)
                    SetAlphaToCanvases(Mathf.Clamp(CurrentAlpha + Time.deltaTime*Speed, 0f, 1f));
                // Being within 0.001 of the target counts as finished, and the alpha is then
                // snapped to the exact value.
                if (System.Math.Abs(CurrentAlpha - 1f) < 0.001f)
                {
                    fadingType = FadingType.None;
                    SetAlphaToCanvases(1f);
                    isProcessing = false;
                    lockFlag = true;
                    gameObject.SetActive(true);
                    lockFlag = false;
                }
            }
            else if (fadingType == FadingType.Disappearance)
            {
                gameObject.SetActive(true);
                if (CurrentAlpha > 0f)
                    SetAlphaToCanvases(Mathf.Clamp(CurrentAlpha - Time.deltaTime * Speed, 0f, 1f));
                if (System.Math.Abs(CurrentAlpha) < 0.001f)
                {
                    fadingType = FadingType.None;
                    SetAlphaToCanvases(0f);
                    isProcessing = false;
                    // lockFlag is raised only around SetActive(false), so BaseAppearance.OnDisable
                    // skips scheduling another Disappearance.
                    lockFlag = true;
                    gameObject.SetActive(false);
                    lockFlag = false;
                }
            }
        }

        private void SetAlphaToCanvases(float alpha)
        {
            foreach (var c in canvases)
            {
                c.SetAlpha(alpha);
            }
        }
    }
}
