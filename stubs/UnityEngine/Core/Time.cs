// Stand-in for the engine's Time: scaled and unscaled time and deltas, the fixed step and the time
// scale, advanced by the host's frames.
namespace UnityEngine
{
    public static class Time
    {
        private static bool inFixedStep;
        private static float scaledDelta;
        private static float scaledTime;
        private static float fixedTimeValue;

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : scaledDelta; }
        }

        public static float time
        {
            get { return inFixedStep ? fixedTimeValue : scaledTime; }
        }

        public static float unscaledDeltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float realtimeSinceStartup
        {
            // Unlike Unity, which reads the real clock, this stub gives the sum of the unscaled
            // frame steps the host has passed to Advance.
            get { return unscaledTime; }
        }

        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            scaledDelta = scaledTime = fixedTimeValue = unscaledDeltaTime = unscaledTime = 0f;
            frameCount = 0;
        }

        internal static void Advance(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled;
            unscaledTime += unscaled;
            scaledDelta = unscaled * timeScale;
            scaledTime += scaledDelta;
        }

        internal static void InFixedStep(bool value)
        {
            if (value)
            {
                fixedTimeValue += fixedDeltaTime;
            }
            inFixedStep = value;
        }
    }
}
