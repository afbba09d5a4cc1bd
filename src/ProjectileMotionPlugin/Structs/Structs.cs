/*
 * Result containers for the projectile code. FindAngleResult holds the two launch solutions for
 * one speed. PredictResult holds one predicted path, which the bounce prediction builds up through
 * Setup, SetAsWithoutCollision and AddResult.
 */
using Ru.Mirefen.Utility.Math.Raycast;

using UnityEngine;

namespace Ru.Mirefen.ProjectileMotionPlugin.Structs
{
    public struct FindAngleResult
    {
        public bool IsValid;

        public Vector3 ProjectedHitPoint;

        public Vector3 StartPoint;
        public Vector3 HitPoint;

        public float InitialForce;

        public Rotation FirstRotation;
        public Rotation SecondRotation;

        public Vector3 Velocity;

        /// <summary>
        /// Chooses by peak height. When the two heights are equal, both this and LowestRotation
        /// return SecondRotation.
        /// </summary>
        public Rotation HighestRotation { get { return FirstRotation.MaximumHeight > SecondRotation.MaximumHeight ? FirstRotation : SecondRotation; } }
        public Rotation LowestRotation { get { return FirstRotation.MaximumHeight < SecondRotation.MaximumHeight ? FirstRotation : SecondRotation; } }
    }

    public struct PredictResult
    {
        public bool EndWithCollision;

        public IRaycastable[] Collisions;

        public Vector3[] WayPoints;
        /// <summary>
        /// Reads the last waypoint, so it throws on an empty array, as after Setup or after a
        /// prediction with no samples.
        /// </summary>
        public Vector3 EndPosition { get { return WayPoints[WayPoints.Length - 1]; } }

        public Vector3 StartVelocity;
        public Vector3 EndVelocity;

        public float EndTime;

        public RaycastHit HitInfo;

        public int BounceCount;

        public Vector3 Normal;

        public static PredictResult Setup(Vector3 startVelocity)
        {
            // Empty arrays rather than null let AddResult merge into them from the first call.
            var total = new PredictResult()
            {
                StartVelocity = startVelocity,
                WayPoints = new Vector3[0],
                Collisions = new IRaycastable[0]
            };

            return total;
        }

        public void SetAsWithoutCollision(float leftTime)
        {
            EndWithCollision = false;
            EndVelocity = Vector3.zero;
            EndTime = leftTime;
        }

        /// <summary>
        /// Being a struct, this changes only the variable it is called on. EndTime becomes the
        /// passed time rather than the result's hit time, and each call counts one bounce.
        /// </summary>
        public void AddResult(PredictResult result, float leftTime)
        {
            WayPoints = ProjectileMotionHelper.MergeTwoWays(WayPoints, result.WayPoints);
            EndWithCollision = true;
            EndVelocity = result.EndVelocity;
            EndTime = leftTime;
            Collisions = ProjectileMotionHelper.MergeCollisions(Collisions, result.Collisions);
            BounceCount++;
        }

        public override string ToString()
        {
            return EndTime + "\t" +
                   EndWithCollision + "\t" +
                   StartVelocity + "\t" +
                   EndVelocity;
        }
    }
}
