/*
 * Shared math for the projectile code. It caches the gravity magnitude on first use and builds a
 * launch velocity from bearing and elevation. It folds a 3D offset into the vertical XY plane and
 * measures the bearing back. It also joins the path and collider arrays of chained predictions.
 */
using System;
using System.Collections.Generic;

using Ru.Mirefen.Utility.Math.Raycast;

using UnityEngine;

namespace Ru.Mirefen.ProjectileMotionPlugin
{
    public class ProjectileMotionHelper
    {
        private static float g;
        private static float halfG;

        public static float G
        {
            get
            {
                // Gravity is read once and kept. Later changes to Physics.gravity are not picked
                // up unless the cached value is near zero, in which case it is read again.
                if (Math.Abs(g) < 0.001)
                {
                    g = Physics.gravity.magnitude;
                }
                return g;
            }
        }

        public static float HalfG
        {
            get
            {
                if (Math.Abs(halfG) < 0.001)
                {
                    halfG = G / 2f;
                }
                return halfG;
            }
        }

        public static Vector2 Calculate2DVelocity(float angleToHorizon,
                                                        float forceFactor)
        {
            float angleInRadian = angleToHorizon * Mathf.Deg2Rad;
            float sinAngle = Mathf.Sin(angleInRadian);
            float cosAngle = Mathf.Cos(angleInRadian);
            float x = forceFactor * cosAngle;
            float y = forceFactor * sinAngle;

            return new Vector2(x, y);
        }

        /// <summary>
        /// rotationAngles.x is the bearing about world up and .y is the elevation. The elevation
        /// vector is built in the XY plane and then turned about Y. Example: (90, 45) with force 10
        /// gives (0, 7.07, -7.07).
        /// </summary>
        public static Vector3 Calculate3DVelocity(Vector2 rotationAngles, float forceFactor)
        {
            // NOTE: Rotates on OYZ
            Vector2 velocity2DOnXOZ = Calculate2DVelocity(rotationAngles.y, forceFactor);

            // NOTE: Convert to 3d
            Vector3 velocity3D = velocity2DOnXOZ;

            // NOTE: Rotate
            return Quaternion.Euler(0f, rotationAngles.x, 0f) * velocity3D;
        }

        public static float Vector3ToAngleToHorizon(Vector3 velocity)
        {
            // Gives the elevation of a direction: 90 for straight up, 0 for level, and negative
            // when heading down.
            return 90f - Vector3.Angle(Vector3.up, velocity);
        }

        public static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
        {
            Vector3 dir = point - pivot;
            dir = Quaternion.Euler(angles) * dir;
            point = dir + pivot;
            return point;
        }

        public static Vector3 RotateVectorOnXOYAxis(Vector3 targetVector)
        {
            // Scales the horizontal part up to the full length, so the angle below is the
            // elevation; the result is (horizontal distance, height, 0). Example: (0, 4, 3)
            // becomes (3, 4, 0) through an elevation of about 53.1°.
            Vector3 projectOnXOZ = Vector3.ProjectOnPlane(targetVector, Vector3.up).normalized * targetVector.magnitude;

            float rotation = Vector3.Angle(targetVector, projectOnXOZ) * Mathf.Sign(targetVector.y);

            Vector3 normalizedRotatedVector = Quaternion.Euler(0f, 0f, rotation) * Vector3.right;

            normalizedRotatedVector *= targetVector.magnitude;

            return normalizedRotatedVector;
        }

        public static Vector3 TranslateVectorsToZero(Vector3 startPoint, Vector3 endPoint)
        {
            Vector3 startToZero = startPoint - Vector3.zero;
            Vector3 targetWithTranslation = endPoint - startToZero;

            return targetWithTranslation;
        }

        public static float AngleBeetweenTargetAndProjectedOnXOYAxis(Vector3 targetVector, Vector3 projected)
        {
            Vector3 projectTargetOnXOZ = Vector3.ProjectOnPlane(targetVector, Vector3.up);
            Vector3 projectProjectedOnXOZ = Vector3.ProjectOnPlane(projected, Vector3.up);
            return Vector3.Angle(projectTargetOnXOZ, projectProjectedOnXOZ) *
                   Mathf.Sign(AngleDirXOZ(projectProjectedOnXOZ, projectTargetOnXOZ));
        }

        // NOTE: Unreliable method
        public static float AngleDirXOZ(Vector3 a, Vector3 b)
        {
            // This is the y component of the cross product a × b. For a = (1,0,0) and b = (0,0,1)
            // it is -1, and a bearing of -90 turns +X onto b.
            return (-a.x) * (b.z) + (a.z) * (b.x);
        }

        public static Vector3[] MergeTwoWays(Vector3[] wayA, Vector3[] wayB)
        {
            if (wayA == null || wayA.Length == 0)
            {
                return wayB;
            }

            List<Vector3> list = new List<Vector3>();
            list.AddRange(wayA);
            // Each chained prediction starts at the previous end point, so the first point of wayB
            // repeats the last point of wayA and is kept only once. A null wayB throws
            // ArgumentNullException.
            list.RemoveAt(list.Count - 1);
            list.AddRange(wayB);

            return list.ToArray();
        }

        public static IRaycastable[] MergeCollisions(IRaycastable[] beforeCollisions, IRaycastable[] afterCollisions)
        {
            // Returns afterCollisions itself, which may be null, when there is nothing to prepend.
            if (beforeCollisions == null || beforeCollisions.Length == 0)
            {
                return afterCollisions;
            }

            List<IRaycastable> list = new List<IRaycastable>();
            list.AddRange(beforeCollisions);
            list.AddRange(afterCollisions);

            return list.ToArray();
        }
    }
}
