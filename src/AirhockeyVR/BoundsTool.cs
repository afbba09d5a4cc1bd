/*
 * Geometry helpers for axis-aligned boxes and a serializable sphere type: converting them from a
 * transform's local space to world space, drawing them as gizmos, and finding the box corner
 * nearest a point. The Debug overloads that take a Transform convert to world space first, then
 * draw through the plain overloads.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ru.Mirefen.AirhockeyVR
{
    public class BoundsTool {

        [System.Serializable]
        public struct SphereBounds
        {
            public Vector3 Position;
            public float Radius;

            public bool Contains(Vector3 position)
            {
                // Inclusive: a point exactly Radius away counts as inside.
                return  Vector3.Distance(Position, position) <= Radius;
            }

            public bool Intersect(SphereBounds other)
            {
                // Strict: spheres of radius 1 and 1 with centers 2 apart only touch, so this
                // returns false.
                return Vector3.Distance(other.Position, Position) < other.Radius + Radius;
            }
        }

        public static Bounds LocalBoundsToGlobal(Bounds targetBounds, Transform relativeTransform)
        {
            // The result is the axis-aligned box between the transformed min and max points,
            // because setting max and then min rebuilds center and extents from those two values.
            var b = new Bounds
            {
                center = relativeTransform.TransformPoint(targetBounds.center),
                max = relativeTransform.TransformPoint(targetBounds.max),
                min = relativeTransform.TransformPoint(targetBounds.min)
            };

            return b;
        }

        public static SphereBounds LocalSphereBoundsToGlobal(SphereBounds targetBounds, Transform relativeTransform)
        {
            // Only the center moves; the radius is copied, so transform scale does not change it.
            var b = new SphereBounds
            {
                Position = relativeTransform.TransformPoint(targetBounds.Position),
                Radius = targetBounds.Radius
            };

            return b;
        }

        public static void DebugBounds(Bounds b, Color color, Transform tr)
        {
            DebugBounds(LocalBoundsToGlobal(b, tr), color);
        }

        public static void DebugBounds(Bounds b, Color color)
        {
            // Gizmos only draw when called from a gizmo drawing callback such as OnDrawGizmos.
            Gizmos.color = color;
            Gizmos.DrawWireCube(b.center, b.size);
        }

        public static void DebugSphereBounds(SphereBounds bounds, Color color, Transform tr)
        {
            DebugSphereBounds(LocalSphereBoundsToGlobal(bounds, tr), color);
        }

        public static void DebugSphereBounds(SphereBounds bounds, Color color)
        {
            Gizmos.color = color;
            Gizmos.DrawWireSphere(bounds.Position, bounds.Radius);
        }

        public static Vector3 GetNearestCorner(Bounds bounds, Vector3 point)
        {
            var corners = GetBoundsCorner(bounds);

            float distance = float.MaxValue;

            var nearest = Vector3.zero;

            foreach (var corner in corners)
            {
                var targetDistance = Vector3.Distance(point, corner);

                // The strict comparison keeps the first of several equally near corners, in the
                // order GetBoundsCorner lists them.
                if (targetDistance < distance)
                {
                    distance = targetDistance;
                    nearest = corner;
                }
            }

            return nearest;
        }

        /// <summary>
        /// Returns all eight corners: min, max, then the six mixed combinations of their
        /// coordinates.
        /// </summary>
        public static List<Vector3> GetBoundsCorner(Bounds bounds)
        {
            var corners = new List<Vector3>();

            corners.Add(bounds.min);
            corners.Add(bounds.max);

            corners.Add(new Vector3(bounds.min.x, bounds.min.y, bounds.max.z));
            corners.Add(new Vector3(bounds.min.x, bounds.max.y, bounds.min.z));
            corners.Add(new Vector3(bounds.max.x, bounds.min.y, bounds.min.z));
            corners.Add(new Vector3(bounds.min.x, bounds.max.y, bounds.max.z));
            corners.Add(new Vector3(bounds.max.x, bounds.min.y, bounds.max.z));
            corners.Add(new Vector3(bounds.max.x, bounds.max.y, bounds.min.z));

            return corners;
        }
    }
}
