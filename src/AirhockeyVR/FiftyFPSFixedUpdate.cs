/*
 * A shared tick source, created on demand under the tweener root object. On fixed-update steps it
 * raises OnTick with unscaled time and the fixed time gathered since the previous tick. It ticks
 * at most once per 0.019 s of unscaled time.
 */
using Ru.Mirefen.AirhockeyVR.UI;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    /// <summary>
    /// Mono only class for use it on our main thread and because its mono.  
    /// </summary>
    public class FiftyFPSFixedUpdate : MonoBehaviour
    {
        private const float StepTime = 0.019f;

        private static FiftyFPSFixedUpdate instance;

        public System.Action<float, float> OnTick = delegate { };

        public static FiftyFPSFixedUpdate Instance
        {
            get
            {
                // Creates the object on first access if none exists yet.
                return instance ?? (instance = CreateTweener());
            }
        }

        private float lastStepTime;

        private float fixedDeltaTime;

        private static FiftyFPSFixedUpdate CreateTweener()
        {
            var go = new GameObject("FiftyFPSFixedUpdateTween", typeof(FiftyFPSFixedUpdate));

            go.transform.parent = TweenerTools.RootTweenerObject.transform;

            var tweener = go.GetComponent<FiftyFPSFixedUpdate>();

            return tweener;
        }

        private void FixedUpdate()
        {
            var currentTime = Time.unscaledTime;

            // Accumulates even on skipped steps, so the delta passed to OnTick covers every fixed
            // step since the last tick.
            fixedDeltaTime += Time.fixedDeltaTime;

            if (lastStepTime + StepTime > currentTime)
            {
                return;
            }

            OnTick(currentTime, fixedDeltaTime);

            lastStepTime = currentTime;

            fixedDeltaTime = 0;
        }
    }
}
