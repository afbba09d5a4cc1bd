/*
 * Fades a Text's alpha and keeps the value in its own field, so IsFaded and later tweens start
 * from it. Animated fades go through a float tweener whose ticks call ApplyAlpha, while instant
 * fades call it directly. ApplyAlpha clamps to [0,1] and changes only the alpha channel.
 */
using System;
using Ru.Mirefen.Utility.Tweeners;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class FadingText : MonoBehaviour
    {
        public float Speed = 1;

        private Text targetText;
        private float alpha;

        private ThirtyFPSFloatTweener floatTweener;

        /// <summary>
        /// Counts as faded within 0.0001 of zero.
        /// </summary>
        public bool IsFaded { get { return Math.Abs(alpha) < 0.0001f; } }

        public void InstantFadeIn()
        {
            ApplyAlpha(1);
        }

        public void InstantFadeOut()
        {
            ApplyAlpha(0);
        }

        public void FadeIn()
        {
            floatTweener.Tween(alpha, 1, Speed);
        }

        public void FadeOut()
        {
            floatTweener.Tween(alpha, 0, Speed);
        }

        private void ApplyAlpha(float appliedAlpha)
        {
            alpha = Mathf.Clamp(appliedAlpha, 0, 1);
            Color color = targetText.color;
            color.a = alpha;
            targetText.color = color;
        }

        private void Awake()
        {
            targetText = GetComponent<Text>();
            alpha = targetText.color.a;
            floatTweener = ThirtyFPSFloatTweener.CreateTweener();
            floatTweener.OnTick += ApplyAlpha;
        }
    }
}
