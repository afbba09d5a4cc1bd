/*
 * Moves a float from a start value toward a target at a fixed rate per second, driven by
 * ThirtyFPSTween tick events, and reports each step through OnTick. Tween starts or restarts a
 * run, and Reset halts it in place. A run ends by itself once the value is within 0.0001 of the
 * target.
 */
using Ru.Mirefen.AirhockeyVR.UI;
using System;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class ThirtyFPSFloatTweener : MonoBehaviour
    {
        public Action<float> OnTick = (alpha) => { };

        private float from;
        private float to;

        private float speedFactor;
        private float sign;
        bool isRunning;
        float signedSpeed;

        public static ThirtyFPSFloatTweener CreateTweener()
        {
            var tweenerObject = new GameObject("ThirtyFPSFloatTweener", typeof(ThirtyFPSFloatTweener));
            tweenerObject.transform.parent = TweenerTools.RootTweenerObject.transform;
            var tweener = tweenerObject.GetComponent<ThirtyFPSFloatTweener>();
            return tweener;
        }

        public void Tween(float tweenFrom, float tweenTo, float tweenSpeedFactor)
        {
            from = tweenFrom;
            to = tweenTo;

            speedFactor = tweenSpeedFactor;
            
            sign = Mathf.Sign(to - from);
            // The speed factor is in units per second, with the direction folded in. For example,
            // going from 1 to 0 at factor 2 gives -2, so a 0.033 s tick moves the value from 1 to
            // about 0.934.
            signedSpeed = speedFactor * sign;
            isRunning = true;
        }

        public void Reset()
        {
            isRunning = false;
        }

        void Awake()
        {
            ThirtyFPSTween.Instance.OnTick += OnUpdate;
        }

        void OnDestroy()
        {
            ThirtyFPSTween.Instance.OnTick -= OnUpdate;
        }
        
        void OnUpdate(float time, float deltaTime)
        {
            if (isRunning)
            {
                if (Mathf.Abs(to - from) > 0.0001f)
                {
                    float value = from;

                    value = value + deltaTime * signedSpeed;

                    // Clamping to the range between the current value and the target stops the
                    // last step from overshooting.
                    from = Mathf.Clamp(value, Mathf.Min(from, to), Mathf.Max(from, to));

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
