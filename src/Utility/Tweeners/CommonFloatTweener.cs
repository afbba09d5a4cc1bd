/*
 * Moves a float toward a target at a fixed rate, reporting each value through OnTick. Tween only
 * stores the endpoints and direction. Update steps the stored from value on unscaled time, so it
 * keeps running at time scale zero, and stops within 0.0001 of the target. Reset stops without a
 * final tick.
 */
using System;
using UnityEngine;

namespace Ru.Mirefen.Utility.Tweeners
{
    public class CommonFloatTweener : MonoBehaviour
    {
        /// <summary>
        /// A no-op delegate, so invoking it with no subscribers does not throw.
        /// </summary>
        public Action<float> OnTick = alpha => { };

        private float from;
        private float to;
        private float speedFactor;

        private float sign;
        private bool isRunning;
        private float signedSpeed;

        public static CommonFloatTweener CreateTweener()
        {
            var gameObject = new GameObject("CommonFloatTweener", new[] {typeof(CommonFloatTweener)});
            gameObject.transform.parent = Ru.Mirefen.AirhockeyVR.UI.TweenerTools.RootTweenerObject.transform;
            var tweenerComponent = gameObject.GetComponent<CommonFloatTweener>();
            return tweenerComponent;
        }

        public void Tween(float tweenFrom, float tweenTo, float tweenSpeedFactor)
        {
            from = tweenFrom;
            to = tweenTo;
            speedFactor = tweenSpeedFactor;

            sign = Mathf.Sign(to - from);
            signedSpeed = speedFactor * sign;
            isRunning = true;
        }

        public void Reset()
        {
            isRunning = false;
        }

        private void Update()
        {
            OnUpdate(Time.unscaledTime, Time.unscaledDeltaTime);
        }

        private void OnUpdate(float time, float deltaTime)
        {
            if (isRunning)
            {
                if (Mathf.Abs(to - from) > 0.0001f)
                {
                    var probableValue = from + deltaTime * signedSpeed;
                    // Clamping between the current value and the target prevents overshoot. E.g.
                    // 0.5 to 1 at speed 1 with 0.1 s frames ticks 0.6, 0.7 … 1.0, then stops on
                    // the next frame. A negative speed factor is clamped back to from on every
                    // frame.
                    from = Mathf.Clamp(probableValue, Mathf.Min(from, to), Mathf.Max(from, to));
                    OnTick(from);
                }
                else
                {
                    isRunning = false;
                }
            }
        }
    }
}
