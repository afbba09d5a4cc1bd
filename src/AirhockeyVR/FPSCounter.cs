/*
 * Shows the average frames per second over each interval, followed by the screen width and height,
 * in a UI text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class FPSCounter : MonoBehaviour
    {
        public Text FPSText;

        public float UpdateInterval = 0.5f;

        private float accum;   

        private int frames;  

        private float timeleft; 

        void Start()
        {
            timeleft = UpdateInterval;
        }

        void Update()
        {
            CalculateFPS();
        }

        private void CalculateFPS()
        {
            timeleft -= Time.deltaTime;
            // Sums per-frame rates: 30 frames of 1/60 s at time scale 1 add up to 1800, and 1800 /
            // 30 gives 60.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;

            // Interval ended - update GUI text and start new interval
            if (timeleft <= 0.0)
            {
                // display two fractional digits (f2 format)
                float fps = accum / frames;
                string format = string.Format("{0:F2} ", fps);


                format += Screen.width+ " "+ Screen.height;

                FPSText.text = format;
                // Starts a fresh interval from the full UpdateInterval; any overshoot past zero is
                // dropped.
                timeleft = UpdateInterval;
                accum = 0.0F;
                frames = 0;
            }
        }
    }
}
