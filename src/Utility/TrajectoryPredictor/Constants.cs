/*
 * Default prediction step: 30 steps per second, so each step lasts 1/30 s.
 */
using UnityEngine;

namespace Ru.Mirefen.Utility.TrajectoryPredictor
{
    public class Constants
    {
        public const float DefaultSegmentCountPerSecond = 30f;
        public const float DefaultDeltaTime = 1f/ DefaultSegmentCountPerSecond;

    }
}
