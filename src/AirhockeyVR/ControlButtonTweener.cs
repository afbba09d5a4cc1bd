/*
 * Fades an image's alpha between MinAlpha and MaxAlpha on pointer enter and exit. Start creates a
 * float tweener and routes its ticks into OnTick, which rewrites only the alpha channel, then
 * snaps the image to MinAlpha. Each tween starts from the image's current alpha.
 */
using Ru.Mirefen.Utility.Tweeners;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class ControlButtonTweener : MonoBehaviour
    {
        public float MaxAlpha = 1;
        public float MinAlpha = 0.5f;
        public float Speed = 1;
        public Image TargetImage;

        private ThirtyFPSFloatTweener tweener;

        public void OnEnter()
        {
            tweener.Tween(TargetImage.color.a, MaxAlpha, Speed);
        }

        public void OnExit()
        {
            tweener.Tween(TargetImage.color.a, MinAlpha, Speed);
        }

        private void Start()
        {
            tweener = ThirtyFPSFloatTweener.CreateTweener();
            tweener.OnTick += OnTick;
            // Start must run first, because OnEnter and OnExit use the tweener created here.
            OnTick(MinAlpha);
        }

        private void OnTick(float alpha)
        {
            var color = TargetImage.color;
            color.a = alpha;
            TargetImage.color = color;
        }
    }
}
