/*
 * Greys out a UI group that can't be used now: while IsEnabled is false the CanvasGroup takes no
 * input and a shown group dims to DisableAlpha. A hidden group (alpha 0) stays hidden; list item
 * fades read DisableAlpha as the alpha to fade in to while disabled.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class CanvasGroupDisabler : MonoBehaviour
    {
        public float DisableAlpha = 0.3f;

        private bool isEnabled = true;

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                var canvasGroup = GetComponent<CanvasGroup>();
                canvasGroup.interactable = value;
                if (canvasGroup.alpha > 0)
                {
                    canvasGroup.alpha = value ? 1 : DisableAlpha;
                }
            }
        }
    }
}
