/*
 * Solves the launch angles that let a projectile of a given speed pass through a target point
 * under gravity. The target is first taken relative to the start, then folded into the vertical XY
 * plane as horizontal distance and height. It is solved there for a low and a high elevation, and
 * the horizontal bearing is measured separately. ProjectileMotionHelper then turns bearing and
 * elevation into a 3D velocity. The range overload repeats this across a spread of speeds.
 */
using Ru.Mirefen.ProjectileMotionPlugin.Structs;

using UnityEngine;

namespace Ru.Mirefen.ProjectileMotionPlugin
{
    public class AnglesFinder
    {
        public static FindAngleResult FindRequiredAngle(Vector3 startPoint, Vector3 hitPoint, float initialForce)
        {
            Vector3 translatedHitPoint = ProjectileMotionHelper.TranslateVectorsToZero(startPoint, hitPoint);
            Vector3 projectedHitPoint = ProjectileMotionHelper.RotateVectorOnXOYAxis(translatedHitPoint);
            // The Vector3 converts implicitly to a Vector2, which keeps horizontal distance as x
            // and height as y.
            Vector2 requiredAngles = FindRequiredAngle(projectedHitPoint, initialForce);
            float rotationAngle = ProjectileMotionHelper.AngleBeetweenTargetAndProjectedOnXOYAxis(translatedHitPoint, projectedHitPoint);
            Vector2 angles_1 = new Vector2(rotationAngle, requiredAngles.x);
            Vector2 angles_2 = new Vector2(rotationAngle, requiredAngles.y);
            // IsValid is false when the two elevations coincide. It is also false when the target
            // is out of reach, because a negative discriminant yields NaN angles and any
            // comparison with NaN is false.
            return new FindAngleResult()
            {
                StartPoint = startPoint,
                HitPoint = hitPoint,
                ProjectedHitPoint = projectedHitPoint,
                InitialForce = initialForce,
                IsValid = Mathf.Abs(requiredAngles.x - requiredAngles.y) > 0.001f,
                FirstRotation = new Rotation()
                {
                    Angles = angles_1,
                    Velocity = ProjectileMotionHelper.Calculate3DVelocity(angles_1, initialForce),
                    MaximumHeight = FindMaximumHeight(initialForce, requiredAngles.x)
                },
                SecondRotation = new Rotation()
                {
                    Angles = angles_2,
                    Velocity = ProjectileMotionHelper.Calculate3DVelocity(angles_2, initialForce),
                    MaximumHeight = FindMaximumHeight(initialForce, requiredAngles.y)
                }
            };
        }

        public static FindAngleResult[] FindRequiredAngle(
                                    Vector3 startPoint,
                                    Vector3 hitPoint,
                                    Vector2 initialForceRange,
                                    float delta)
        {
            float minForce = Mathf.Min(initialForceRange.x, initialForceRange.y);
            float maxForce = Mathf.Max(initialForceRange.x, initialForceRange.y);

            float force = maxForce - minForce;
            // Example: forces 5..7 with delta 0.5 give count 5, sampled at 5, 5.5, 6, 6.5 and then
            // exactly 7. With 5..6.8 the last step is shortened to reach 6.8. Equal bounds give
            // one result.
            int count = (int)(force / delta) + 1;

            FindAngleResult[] results = new FindAngleResult[count];

            for (int i = 0; i < count - 1; i++)
            {
                results[i] = FindRequiredAngle(startPoint,
                                                   hitPoint,
                                                   minForce + (delta * i));
            }

            results[count - 1] = FindRequiredAngle(startPoint,
                                                   hitPoint,
                                                   maxForce);

            return results;
        }

        /// <summary>
        /// Find two possible angles
        /// Higher [1] and lower [0]
        /// </summary>
        /// <returns>The required angle.</returns>
        /// <param name="finishPoint">Finish point.</param>
        /// <param name="initialForce">Initial force.</param>
        private static Vector2 FindRequiredAngle(Vector2 finishPoint, float initialForce)
        {
            float forceSqr = initialForce * initialForce;
            float gX = ProjectileMotionHelper.G * finishPoint.x;
            float forceFourthPow = forceSqr * forceSqr;

            float gXLx = gX * finishPoint.x;
            float forceYForceSqr = 2f * finishPoint.y * forceSqr;
            // This is the discriminant of the launch-angle formula tan θ = (v² ± √(v⁴ − g(gx² +
            // 2yv²))) / (gx).
            float subtract = Mathf.Sqrt(forceFourthPow - (ProjectileMotionHelper.G * (gXLx + forceYForceSqr)));

            Vector2 resultAngle;

            // Example: v 10, g 9.81, x 5 and y 0 give √7594 ≈ 87.1. The low angle is then
            // atan(12.9/49.05) ≈ 14.7° and the high one atan(187.1/49.05) ≈ 75.3°.
            resultAngle.x = Mathf.Atan((forceSqr - subtract) / gX) * Mathf.Rad2Deg;
            resultAngle.y = Mathf.Atan((forceSqr + subtract) / gX) * Mathf.Rad2Deg;

            return resultAngle;
        }

        private static float FindMaximumHeight(float initialForce, float horizonAngle)
        {
            float sqrForce = initialForce * initialForce;
            float sinAngle = Mathf.Sin(horizonAngle * Mathf.Deg2Rad);
            float sqrSinAngle = sinAngle * sinAngle;
            // This is the peak rise above the start, v² sin²θ / 2g; for v 10 and 14.7° it is about
            // 0.33.
            return (sqrForce * sqrSinAngle) / (2f * ProjectileMotionHelper.G);
        }
    }
}
