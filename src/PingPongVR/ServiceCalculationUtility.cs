/*
 * Solves ball launch velocities with AnglesFinder. UserServeVelocity tests each valid launch
 * solution with a bounce prediction and keeps the first whose path hits the player's half, then
 * the bot's half, then the bot wall. CalculateServiceVelocity returns the first rotation whose
 * peak, measured as world height, falls within a given range. The two height helpers add the start
 * height to a rotation's peak and test it against that range.
 */
using System.Linq;
using Ru.Mirefen.PingPongVR.Ball;
using Ru.Mirefen.ProjectileMotionPlugin;
using Ru.Mirefen.ProjectileMotionPlugin.Structs;
using Ru.Mirefen.Utility.Math.Raycast;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
    public class ServiceCalculationUtility
    {
        public static Vector3 UserServeVelocity(Vector3 ballPosition, Vector3 userTargetPosition, IRaycastable[] raycasters)
        {
            var ballForce = new Vector2(1, 10);
            var attempts = AnglesFinder.FindRequiredAngle(ballPosition, userTargetPosition, ballForce, 0.5f);
            var allowedAttempts = attempts.Where(x => x.IsValid).ToArray();

            foreach (var attempt in allowedAttempts)
            {
                // The prediction stops after three bounces, which matches the three-collision
                // check below.
                var prediction = ProjectilePredictor.PredictWithEndOnBounce(ballPosition, attempt.FirstRotation.Velocity, raycasters, 1.0f, 0.06666667f, 3);

                // A legal serve lands on the player's half, then on the bot's half, then reaches
                // the bot wall. Any other sequence rejects this rotation, and the second rotation
                // is tried next.
                if (prediction.Collisions.Length == 3 && prediction.Collisions[0].IsPlayerHalf() && prediction.Collisions[1].IsBotHalf() && prediction.Collisions[2].IsBotWall())
                {
                    return attempt.FirstRotation.Velocity;
                }

                prediction = ProjectilePredictor.PredictWithEndOnBounce(ballPosition, attempt.SecondRotation.Velocity, raycasters, 1.0f, 0.06666667f, 3);

                if (prediction.Collisions.Length == 3 && prediction.Collisions[0].IsPlayerHalf() && prediction.Collisions[1].IsBotHalf() && prediction.Collisions[2].IsBotWall())
                {
                    return attempt.SecondRotation.Velocity;
                }
            }

            // When no path matches that order, the first valid solution's first rotation is used,
            // or zero velocity if there is no valid solution.
            return allowedAttempts.Length > 0 ? allowedAttempts[0].FirstRotation.Velocity : Vector3.zero;
        }

        public static Rotation CalculateServiceVelocity(Vector3 startPoint, Vector3 targetPoint, Vector2 forceRange, Vector2 maxHeightRange, float step = 0.25f)
        {
            var anglesResults = AnglesFinder.FindRequiredAngle(startPoint, targetPoint, forceRange, step);

            foreach (var result in anglesResults)
            {
                if (result.IsValid)
                {
                    // Within one result, the lowest rotation is tried before the highest, so the
                    // flatter shot wins when both fit.
                    if (IsRotationMaximumHeightInRange(result.LowestRotation, startPoint, maxHeightRange))
                    {
                        return result.LowestRotation;
                    }

                    if (IsRotationMaximumHeightInRange(result.HighestRotation, startPoint, maxHeightRange))
                    {
                        return result.HighestRotation;
                    }
                }
            }

            // A default Rotation means no solution fit the height range.
            return new Rotation();
        }

        public static float RealMaximumHeight(Rotation rotation, Vector3 startPoint)
        {
            // MaximumHeight is treated as relative to the launch point. A start at y 0.9 with a
            // peak of 0.3 gives 1.2.
            return startPoint.y + rotation.MaximumHeight;
        }

        public static bool IsRotationMaximumHeightInRange(Rotation rotation, Vector3 startPoint, Vector2 maxHeightRange)
        {
            var maxHeight = RealMaximumHeight(rotation, startPoint);
            // Both ends of the range are inclusive, so a range of 1.0–1.5 accepts 1.5 itself.
            return maxHeightRange.x <= maxHeight && maxHeight <= maxHeightRange.y;
        }
    }
}
