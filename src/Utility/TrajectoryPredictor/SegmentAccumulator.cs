/*
 * Steps a gravity-driven point forward in fixed time steps, stores each step as a segment and
 * raycasts along it through a caller-given functor to find where the path meets a surface.
 */
using System.Collections.Generic;
using Ru.Mirefen.Utility.Entities;
using UnityEngine;

namespace Ru.Mirefen.Utility.TrajectoryPredictor
{
    public struct SegmentAccumulator
    {
        private List<Line> path;
        private Vector3 velocity;
        private Vector3 a;
        private Vector3 b;
        private float deltaTime;
        private IRaycastFunctor raycastFunctor;
        private bool needContinue;
        private bool stopWorkIfRaycastFail;
        private int cycleCount;
        private int maxCycleCount;

        public SegmentAccumulator(Vector3 startVelocity, Vector3 startPosition, float deltaTime, IRaycastFunctor raycastFunc, bool stopWorkIfRaycastFail = false, int maxCycleCount= 30)
        {
            path = new List<Line>();
            velocity = startVelocity;
            a = startPosition;
            b = Vector3.zero;
            raycastFunctor = raycastFunc;
            this.deltaTime = deltaTime;
            this.stopWorkIfRaycastFail = stopWorkIfRaycastFail;
            this.maxCycleCount=maxCycleCount;
            cycleCount = 0;
            needContinue = true;
        }
        
        public PredictResult Compute()
        {
            do
            {
                // Velocity is updated before position. Example: from rest with gravity (0,-9.81,0)
                // and dt 1/30, velocity becomes (0,-0.327,0) and the point drops about 0.011.
                velocity = velocity + UnityEngine.Physics.gravity * deltaTime;
                b = a + velocity * deltaTime;

                var segment = new Line { A = a, B = b };
                path.Add(segment);
                a = b;

                // Ray normalizes its direction, so distance is in world units and can be compared
                // with segment.Length.
                var ray = new Ray(segment.A, segment.Direction);
                float distance;

                // A hit farther away than this step's length is ignored. By default a miss does
                // not stop the loop, so a rising path keeps stepping until it turns toward the
                // surface.
                if (raycastFunctor.Raycast(ray, out distance))
                {
                    if (distance < segment.Length)
                    {
                        needContinue = false;
                        segment.B = ray.GetPoint(distance);
                    }
                }
                else if (stopWorkIfRaycastFail)
                {
                    needContinue = false;
                }

                cycleCount++;
                // With the default maxCycleCount of 30 the loop stops after 31 steps, about 1.03 s
                // at 1/30 s each, whether or not anything was hit.
                if (cycleCount > maxCycleCount)
                {
                    needContinue = false;
                }
            } while (needContinue);

            if (path.Count > 0)
            {
                return new PredictResult()
                {
                    Path = path.ToArray(),
                    Position = path[path.Count -1].B,
                    EndVelocity = velocity
                };
            }

            return null;
        }

        public interface IRaycastFunctor
        {
            bool Raycast(Ray ray, out float distance);
        }

        
    }
}
