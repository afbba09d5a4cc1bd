/*
 * Tells whether the player holds the head gaze still. While Working, each frame compares the gaze
 * forward with the direction where the gaze settled; turning more than MaxAngle degrees away
 * settles it anew. The gaze keeps calm once it has stayed settled for CalmTime seconds of unscaled
 * time, so a paused game still counts.
 */
using UnityEngine;

namespace Ru.Mirefen.Utility.UI
{
    public class GazeAnalyzer : MonoBehaviour
    {
        public GazeTransformHolder GazeTransformHolder;
        public float MaxAngle = 3f;
        public float CalmTime = 0.5f;

        private bool working;
        private Vector3 settledForward;
        private float settledTime;

        public static GazeAnalyzer Instance { get; private set; }

        public bool Working
        {
            set
            {
                // Each start settles the gaze where it is now, so a stillness from before the
                // start does not count.
                if (value)
                {
                    Settle();
                }
                working = value;
                IsKeepCalm = false;
            }
        }

        public bool IsKeepCalm { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void Update()
        {
            if (!working)
            {
                return;
            }
            if (Vector3.Angle(settledForward, GazeTransformHolder.GazeTransform.forward) > MaxAngle)
            {
                Settle();
            }
            // Example: with CalmTime 0.5 a gaze that settled at 10.0 s keeps calm from 10.5 s until
            // it turns more than MaxAngle away.
            IsKeepCalm = Time.unscaledTime - settledTime >= CalmTime;
        }

        private void Settle()
        {
            settledForward = GazeTransformHolder.GazeTransform.forward;
            settledTime = Time.unscaledTime;
        }
    }
}
