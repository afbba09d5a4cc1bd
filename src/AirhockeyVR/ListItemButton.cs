/*
 * Drives one drop-list entry: its visibility through a CanvasGroup alpha and its look through
 * caption and icon colors. Colors follow a priority of selected, then hovered, then the normal
 * colors captured in Awake. Animated fades go to a ListItemButtonTweener, which reads Speed and
 * Alpha and calls ApplyAlpha while fading. Instant fades set the alpha directly.
 */
using System.Linq;
using Ru.Mirefen.AirhockeyVR.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class ListItemButton : MonoBehaviour
    {
        public float Speed = 0.25f;
        public Color HighlightedCaptionTextColor;
        public Color HighlightedIconColor;
        public Color SelectedCaptionTextColor;
        public Color SelectedIconColor;
        /// <summary>
        /// Mirrors the CanvasGroup alpha. Awake overwrites it and the tweener changes it, so an
        /// inspector value has no lasting effect.
        /// </summary>
        public float Alpha;


        private CanvasGroup canvasGroup;
        private Text captionText;
        private Image icon;

        private Color normalCaptionTextColor;
        private Color normalIconColor;
        private ListItemButtonTweener tweener;
        /// <summary>
        /// Setting this directly recolors nothing; SetAsSelect and ResetSelect also update the
        /// colors.
        /// </summary>
        public bool IsSelected
        {
            get;
            set;
        }

        public bool IsEntered
        {
            get;
            private set;
        }

        public void SetAsSelect()
        {
            IsSelected = true;
            SetColors(SelectedCaptionTextColor, SelectedIconColor);
        }

        public void ResetSelect()
        {
            IsSelected = false;
            CheckIfEnteredAndSetColors();
        }

        public void FadeIn()
        {
            tweener.StartFadeIn();
        }

        public void FadeOut()
        {
            tweener.StartFadeOut();
        }

        public void InstantFadeIn()
        {
            ApplyAlpha(1);
        }

        public void InstantFadeOut()
        {
            ApplyAlpha(0);
        }

        public void OnPointerEnter()
        {
            IsEntered = true;
            // Hover never overrides the selected colors. IsEntered is still tracked so that
            // ResetSelect can restore the hover look.
            if (IsSelected == false)
                SetColors(HighlightedCaptionTextColor, HighlightedIconColor);
        }

        public void OnPointerExit()
        {
            IsEntered = false;
            if (IsSelected == false)
                SetColors(normalCaptionTextColor, normalIconColor);
        }

        public void ApplyAlpha(float targetAlpha)
        {
            // The value is clamped and stored back, so the tweener's stepped value stays in range;
            // e.g. 1.02 becomes 1.
            Alpha = Mathf.Clamp(targetAlpha, 0, 1);
            canvasGroup.alpha = Alpha;
        }

        private void CheckIfEnteredAndSetColors()
        {
            if (IsEntered)
                SetColors(HighlightedCaptionTextColor, HighlightedIconColor);
            else
                SetColors(normalCaptionTextColor, normalIconColor);
        }

        private void SetColors(Color captionTextColor, Color iconColor)
        {
            captionText.color = captionTextColor;
            icon.color = iconColor;
        }

        private void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            captionText = GetComponentInChildren<Text>();
            normalCaptionTextColor = captionText.color;
            // Skips any Image on this object itself and takes the first child Image as the icon.
            // With none, icon is null and the next line throws.
            icon = GetComponentsInChildren<Image>().FirstOrDefault(x => x.gameObject != gameObject);
            normalIconColor = icon.color;
            Alpha = canvasGroup.alpha;
            tweener = ListItemButtonTweener.CreateTweener(this);
        }
    }
}
