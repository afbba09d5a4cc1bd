/*
 * Measures frame rate while Run is true, taking one sample per window of 1/UpdateRate seconds. It
 * keeps a rolling buffer of at most BufferSize samples for the average, plus a running minimum and
 * maximum. Setting Run to true clears all of this, and setting it to false freezes the values for
 * reading.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Ru.Mirefen.AirhockeyVR.Analitics.Utility
{
    public class FpsCounter : MonoBehaviour
    {
        int frameCount;
        float accumulatedDeltaTime;
        float fps;
        bool isRunning;

        public float UpdateRate = 1f;
        public int BufferSize = 600;
        private List<float> buffer = new List<float>();

        public float Fps
        { 
            get
            {
                return fps;
            }
            set
            {
                fps = value;
                // Every assignment updates the extremes, including the zero written at the start
                // of Reset; Reset then overwrites them with sentinels.
                if (fps < MinFPS)
                    MinFPS = fps;
                if (fps > MaxFPS)
                    MaxFPS = fps;
            }
        }

        public float MinFPS
        {
            get;
            private set;
        }

        public float MaxFPS
        {
            get;
            private set;
        }

        public float AverageFPS
        {
            get
            {
                if (buffer.Count > 0)
                    return buffer.Average(x => x);
                else
                    return 0;
            }
        }

        public bool Run
        {
            get
            {
                return isRunning;
            }
            set
            {
                isRunning = value;
                if (isRunning)
                {
                    Reset();
                }
            }
        }

        void Update()
        {
            if (Run)
            {
                ++frameCount;
                accumulatedDeltaTime += Time.unscaledDeltaTime;
                // With UpdateRate 1, 72 frames over 1.01 s give about 71.3 FPS, and 0.01 s carries
                // into the next window; an UpdateRate of zero never samples.
                if (accumulatedDeltaTime > 1.0 / UpdateRate)
                {
                    Fps = frameCount / accumulatedDeltaTime;
                    frameCount = 0;
                    accumulatedDeltaTime -= 1.0f / UpdateRate;

                    buffer.Add(Fps);
                    // At 600 samples and rate 1, the average covers roughly the last ten minutes.
                    if (buffer.Count > BufferSize)
                        buffer.RemoveAt(0);
                }
            }
        }

        void Start()
        {
            Reset();
        }

        void Reset()
        {
            Fps = 0f;
            // Until the first sample, MinFPS stays float.MaxValue, MaxFPS stays float.MinValue and
            // AverageFPS is zero.
            MinFPS = float.MaxValue;
            MaxFPS = float.MinValue;
            frameCount = 0;
            accumulatedDeltaTime = 00f;
            buffer.Clear();
        }
    }
}
