/*
 * Predicts a projectile's path under gravity by sampling the closed-form position at fixed time
 * steps. Each segment between consecutive samples is tested for a hit, either with a physics
 * sphere cast or against a supplied list of raycastable shapes. On a hit, the last sample moves to
 * the contact point, the contact time is refined by interval halving and the velocity there is
 * computed. The bounce variants chain Predict calls, reflecting the velocity about the hit normal
 * and passing on the time left; they differ in what they return.
 */
using Ru.Mirefen.ProjectileMotionPlugin.Structs;
using Ru.Mirefen.Utility.Math.Raycast;

using UnityEngine;

namespace Ru.Mirefen.ProjectileMotionPlugin
{
    public class ProjectilePredictor
    {
        public static PredictResult PredictSphere(Vector3 startPosition,
                                                        Vector3 startVelocity,
                                                        float sphereRadius,
                                                        float time,
                                                        float deltaTime)
        {
            PredictResult predictResult = new PredictResult();
            predictResult.StartVelocity = startVelocity;

            // PredictSphere samples segmentsCount + 1 points, from time 0 up to deltaTime *
            // segmentsCount. Example: time 1 and deltaTime 0.25 give five points, at 0, 0.25, 0.5,
            // 0.75 and 1.
            int segmentsCount = CalculateSegmentsCount(time, deltaTime);
            var way = new System.Collections.Generic.List<Vector3>();

            for (int i = 0; i <= segmentsCount; i++)
            {
                float nowTime = deltaTime * i;
                Vector3 displacement = CalculateDisplacementInTime(startVelocity, nowTime);
                Vector3 nextPostionByWay = startPosition + displacement;
                way.Add(nextPostionByWay);

                // NOTE: Check elements in way
                if (i > 0)
                {
                    // A segment needs two samples, so checking starts from the second one.
                    Vector3 beforePosition = way[i - 1];
                    Vector3 nowPosition = way[i];

                    Ray directionRay = new Ray(beforePosition, nowPosition - beforePosition);

                    RaycastHit raycastHit;
                    // No maxDistance is given, so the cast reaches arbitrarily far, and the
                    // distance test below keeps only hits within this segment. Ray normalizes its
                    // direction, so the distance is in world units.
                    bool hitting = Physics.SphereCast(directionRay, sphereRadius, out raycastHit);

                    if (hitting &&
                        raycastHit.distance < Vector3.Distance(nowPosition, beforePosition))
                    {
                        // The sample becomes the sphere's center at contact, and the hit time is
                        // searched between the previous and the current sample times.
                        way[i] = beforePosition + (directionRay.direction * raycastHit.distance);
                        Vector3 fullDisplacement = way[i] - startPosition;
                        float foundTime = CalculateTimeOnDisplacement(startVelocity, fullDisplacement,
                                                                      deltaTime * (i - 1), nowTime);

                        // This path sets neither Collisions nor Normal, so its result carries no
                        // surface to reflect from.
                        predictResult.EndWithCollision = true;
                        predictResult.EndTime = foundTime;
                        predictResult.EndVelocity = CalculateVelocityInTime(startVelocity, foundTime);
                        predictResult.WayPoints = way.ToArray();
                        return predictResult;
                    }
                }
            }

            predictResult.EndWithCollision = false;
            predictResult.Collisions = null;
            // When nothing is hit, the end time and velocity are taken at the full time requested.
            predictResult.EndTime = time;
            predictResult.EndVelocity = CalculateVelocityInTime(startVelocity, time);
            predictResult.WayPoints = way.ToArray();

            return predictResult;
        }

        public static PredictResult Predict(Vector3 startPosition,
                                            Vector3 startVelocity,
                                            IRaycastable[] collisions,
                                            float time,
                                            float deltaTime)
        {
            PredictResult predictResult = new PredictResult();
            predictResult.StartVelocity = startVelocity;

            int segmentsCount = CalculateSegmentsCount(time, deltaTime);
            var way = new System.Collections.Generic.List<Vector3>();

            // Predict uses i < segmentsCount, so it samples one point fewer than PredictSphere.
            // With time 1 and deltaTime 0.25 the samples stop at 0.75, while EndTime on a miss is
            // still reported as 1. A segment count of 0 leaves WayPoints empty.
            for (int i = 0; i < segmentsCount; i++)
            {
                float nowTime = deltaTime * i;
                Vector3 displacement = CalculateDisplacementInTime(startVelocity, nowTime);
                Vector3 nextPostionByWay = startPosition + displacement;
                way.Add(nextPostionByWay);

                // NOTE: Check elements in way
                if (i > 0)
                {
                    Vector3 beforePosition = way[i - 1];
                    Vector3 nowPosition = way[i];

                    Ray directionRay = new Ray(beforePosition, nowPosition - beforePosition);

                    // The result's Enter is used as a distance along the normalized segment
                    // direction, and Nearest is stored as the single collision.
                    RaycastTool.RaycastArrayResult<IRaycastable> raycastResult =
                            RaycastTool.RaycastArray<IRaycastable>(directionRay, collisions);

                    if (raycastResult.IsSucess &&
                        raycastResult.RaycastResult.Enter < Vector3.Distance(nowPosition, beforePosition))
                    {
                        way[i] = beforePosition + (directionRay.direction * raycastResult.RaycastResult.Enter);
                        Vector3 fullDisplacement = way[i] - startPosition;
                        float foundTime = CalculateTimeOnDisplacement(startVelocity, fullDisplacement,
                                                                      deltaTime * (i - 1), nowTime);

                        predictResult.EndWithCollision = true;
                        predictResult.Collisions = new IRaycastable[] { raycastResult.Nearest };
                        predictResult.EndTime = foundTime;
                        predictResult.EndVelocity = CalculateVelocityInTime(startVelocity, foundTime);
                        predictResult.WayPoints = way.ToArray();
                        // The bounce variants reflect the velocity about this surface normal.
                        predictResult.Normal = raycastResult.RaycastResult.Normal;
                        return predictResult;
                    }
                }
            }

            predictResult.EndWithCollision = false;
            predictResult.Collisions = null;
            predictResult.EndTime = time;
            predictResult.EndVelocity = CalculateVelocityInTime(startVelocity, time);
            predictResult.WayPoints = way.ToArray();

            return predictResult;
        }

        public static PredictResult PredictWithBounce(Vector3 startPosition,
                                                            Vector3 startVelocity,
                                                            IRaycastable[] collisions,
                                                            float time = 1.0f,
                                                            float deltaTime = 0.06666667f,
                                                            int constBounceCount = int.MaxValue)
        {
            // leftTime shrinks by each segment's EndTime, which is measured from that segment's
            // own start. Example: time 1 with hits at 0.4 and then 0.35 leaves 0.25 for the third
            // Predict.
            float leftTime = time;
            PredictResult totalPredictResult = new PredictResult();
            totalPredictResult.StartVelocity = startVelocity;
            PredictResult singlePredictResult = Predict(startPosition, startVelocity, collisions, leftTime, deltaTime);

            totalPredictResult.WayPoints = singlePredictResult.WayPoints;

            // The loop ends at the first segment with no hit, or once constBounceCount bounces are
            // counted. With constBounceCount 0, only the first Predict runs.
            while (singlePredictResult.EndWithCollision &&
                   totalPredictResult.BounceCount < constBounceCount)
            {
                leftTime -= singlePredictResult.EndTime;
                singlePredictResult = Predict(singlePredictResult.EndPosition,
                                              ReflectVelocity(singlePredictResult.EndVelocity,
                                                              singlePredictResult.Normal),
                                              collisions,
                                              leftTime,
                                              deltaTime);

                // Waypoints accumulate across segments; Collisions are not gathered here.
                totalPredictResult.WayPoints = ProjectileMotionHelper.MergeTwoWays(
                                                    totalPredictResult.WayPoints,
                                                    singlePredictResult.WayPoints);
                totalPredictResult.BounceCount++;
            }

            // The combined result always reports no collision and the full requested time,
            // together with the velocity of the last segment.
            totalPredictResult.EndWithCollision = false;
            totalPredictResult.EndVelocity = singlePredictResult.EndVelocity;
            totalPredictResult.EndTime = time;

            return totalPredictResult;
        }

        public static PredictResult PredictWithEndOnBounce(Vector3 startPosition,
                                                                Vector3 startVelocity,
                                                                IRaycastable[] collisions,
                                                                float time = 1.0f,
                                                                float deltaTime = 0.06666667f,
                                                                int constBounceCount = int.MaxValue)
        {
            var leftTime = time;
            // Starts from empty arrays and a no-hit state. If the first segment hits nothing, the
            // result has no waypoints, zero EndVelocity and an EndTime equal to time.
            var totalPredictResult = PredictResult.Setup(startVelocity);

            totalPredictResult.SetAsWithoutCollision(leftTime);
            var singlePredictResult = Predict(startPosition, startVelocity, collisions, leftTime, deltaTime);

            // NOTE: Use while to apply first algo checking
            while (singlePredictResult.EndWithCollision &&
            totalPredictResult.BounceCount < constBounceCount)
            {
                // Only segments that end in a hit are added, so the path stops at the last bounce.
                // AddResult stores the time left before this segment as EndTime. Example: time 1
                // with hits at 0.4 and 0.35 ends with EndTime 0.6 and BounceCount 2.
                totalPredictResult.AddResult(singlePredictResult, leftTime);
                leftTime -= singlePredictResult.EndTime;
                singlePredictResult = Predict(singlePredictResult.EndPosition,
                                              ReflectVelocity(singlePredictResult.EndVelocity,
                                                              singlePredictResult.Normal),
                                              collisions,
                                              leftTime,
                                              deltaTime);
            }

            return totalPredictResult;
        }

        public static PredictResult[] PredictWithEndOnBounceWithResultAsArray(Vector3 startPosition,
                                                                        Vector3 startVelocity,
                                                                        IRaycastable[] collisions,
                                                                        float time = 1.0f,
                                                                        float deltaTime = 0.06666667f,
                                                                        int constBounceCount = int.MaxValue)
        {
            var resultList = new System.Collections.Generic.List<PredictResult>();
            var leftTime = time;
            var bounceCount = 0;
            var singlePredictResult = Predict(startPosition, startVelocity, collisions, leftTime, deltaTime);

            // NOTE: Use while to apply first algo checking
            while (singlePredictResult.EndWithCollision &&
            bounceCount < constBounceCount)
            {
                // Each hit segment is kept as its own result, with times measured from its own
                // start. The final segment without a hit is dropped, and a miss on the first
                // segment gives an empty array.
                resultList.Add(singlePredictResult);
                bounceCount++;
                leftTime -= singlePredictResult.EndTime;
                singlePredictResult = Predict(singlePredictResult.EndPosition,
                                              ReflectVelocity(singlePredictResult.EndVelocity,
                                                              singlePredictResult.Normal),
                                              collisions,
                                              leftTime,
                                              deltaTime);
            }

            return resultList.ToArray();
        }

        public static Vector3[] PredictSimple(Vector3 startPosition,
                                              Vector3 startVelocity,
                                              float time,
                                              float deltaTime)
        {
            // Uses the same sample count as Predict but makes no collision checks; the returned
            // array has exactly segmentsCount points.
            int segmentsCount = CalculateSegmentsCount(time, deltaTime);

            Vector3[] elements = new Vector3[segmentsCount];

            for (int i = 0; i < segmentsCount; i++)
            {
                float nowTime = deltaTime * i;
                elements[i] = startPosition + CalculateDisplacementInTime(startVelocity, nowTime);
            }

            return elements;
        }

        // Forumal: S = V0 * t + (а * t^2) / 2
        private static Vector3 CalculateDisplacementInTime(Vector3 velocity,
                                                           float time)
        {
            // Example: an upward velocity of (0, 5, 0) after 1 s with g 9.81 gives 5 − 4.905 =
            // 0.095 units up. Gravity here is the cached magnitude, applied along Vector3.down.
            float acceleration = ProjectileMotionHelper.HalfG * time * time;
            return velocity * time + (Vector3.down * acceleration);
        }

        
        // NOTE: Use Secant Ruler Method
        private static float CalculateTimeOnDisplacement(Vector3 velocity,
                                                         Vector3 displacement,
                                                         float minTime, float maxTime, float precision = 0.001f)
        {
            // Each pass halves [minTime, maxTime]. It keeps the lower half when the middle
            // sample's distance to the target is closer to the minTime sample's distance than to
            // the maxTime sample's, and the upper half otherwise. Example: a 0.25 s interval
            // shrinks to about 0.00024 s after ten passes.
            float middleTime = minTime + ((maxTime - minTime) / 2f);

            float distance;

            int recursionDepth = 0;

            do
            {
                recursionDepth++;
                Vector3 minTimeDisplacement = CalculateDisplacementInTime(velocity, minTime);
                Vector3 middleTimeDisplacement = CalculateDisplacementInTime(velocity, middleTime);
                Vector3 maxTimeDisplacemet = CalculateDisplacementInTime(velocity, maxTime);

                float minTimeDistance = Vector3.Distance(displacement, minTimeDisplacement);
                distance = Vector3.Distance(displacement, middleTimeDisplacement);
                float maxTimeDistance = Vector3.Distance(displacement, maxTimeDisplacemet);

                if (distance > precision)
                {
                    if (Mathf.Abs(distance - minTimeDistance) <
                        Mathf.Abs(maxTimeDistance - distance))
                    {
                        maxTime = middleTime;
                        middleTime = minTime + ((maxTime - minTime) / 2f);
                    }
                    else
                    {
                        minTime = middleTime;
                        middleTime = minTime + ((maxTime - minTime) / 2f);
                    }
                }
            }
            while (distance > precision && recursionDepth < 10);

            // The middle time is returned even when precision was not reached within ten passes.
            return middleTime;
        }

        private static Vector3 CalculateVelocityInTime(Vector3 velocity, float time)
        {
            // Uses the full Physics.gravity vector. This agrees with the displacement formula only
            // while gravity points straight down and its magnitude equals the cached G.
            return velocity + Physics.gravity * time;
        }

        /// <summary>
        /// Example: time 1 and deltaTime 0.3 give 3 segments, so the last 0.1 s is never sampled.
        /// </summary>
        private static int CalculateSegmentsCount(float time, float deltaTime)
        {
            // NOTE: Rounds always down
            return (int)(time / deltaTime);
        }

        private static Vector3 ReflectVelocity(Vector3 velocity, Vector3 normal)
        {
            // Mirrors the velocity about the surface plane with no loss of speed. The normal must
            // be unit length, because Reflect does not normalize it. Example: (1, -2, 0) off an
            // upward normal becomes (1, 2, 0).
            return Vector3.Reflect(velocity, normal);
        }
    }
}
