/*
 * Holds a predicted trajectory: its segments, the last segment's end point and the velocity after
 * the final step.
 */
using UnityEngine;
using Ru.Mirefen.Utility.Entities;

namespace Ru.Mirefen.Utility.TrajectoryPredictor
{
    public class PredictResult
    {
        public Vector3 EndVelocity;
        public Vector3 Position;
        public Line[] Path;

        public void DrawGizmo()
        {
            foreach (var line in Path)
            {
                line.DrawLineGizmo();
            }
        }
    }
}
