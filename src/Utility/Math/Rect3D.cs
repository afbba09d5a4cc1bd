/*
 * A rectangle in space that rays can hit: centred on Position, turned by Rotation and Size wide
 * along its right axis and Size high along its up axis. Like the engine's Quad it faces its back,
 * so SurfaceNormal points along the rotated -Z. Recalculate turns the fields into the cached axes
 * and normal; until it runs again, later changes of the fields are not seen. A ray hits it from
 * either side.
 */
using System;
using Ru.Mirefen.Utility.Math.Raycast;
using UnityEngine;

namespace Ru.Mirefen.Utility.Math
{
    [Serializable]
    public class Rect3D : IRaycastable
    {
        // Hits closer than this to the ray origin are ignored: a ray that starts on the rectangle,
        // as a path does right after bouncing off it, must not hit it again.
        private const float MinEnter = 0.0001f;

        public Vector3 Position;
        public Quaternion Rotation = Quaternion.identity;
        public Vector2 Size = new Vector2(1f, 1f);

        private Vector3 halfRight;
        private Vector3 halfUp;

        public Vector3 SurfaceNormal { get; set; }

        public void Recalculate()
        {
            halfRight = Rotation * Vector3.right * (Size.x / 2f);
            halfUp = Rotation * Vector3.up * (Size.y / 2f);
            SurfaceNormal = Rotation * -Vector3.forward;
        }

        public RaycastResult Raycast(Ray ray)
        {
            var plane = new Plane(SurfaceNormal, Position);
            float enter;
            // Example: a rectangle at the origin facing -Z with size 1 is hit by a ray from
            // (0.2,0.3,-2) along +Z at Enter 2; from (0.7,0,-2) the ray passes beside it.
            if (plane.Raycast(ray, out enter) && enter > MinEnter && Contains(ray.GetPoint(enter)))
            {
                return new RaycastResult
                {
                    IsIntersected = true,
                    Enter = enter,
                    Normal = SurfaceNormal
                };
            }
            return new RaycastResult();
        }

        public Vector3 ClosestPoint(Vector3 point)
        {
            // The point is projected onto the rectangle's plane and clamped to its edges.
            var offset = point - Position;
            var right = Mathf.Clamp(Vector3.Dot(offset, halfRight) / Vector3.Dot(halfRight, halfRight), -1f, 1f);
            var up = Mathf.Clamp(Vector3.Dot(offset, halfUp) / Vector3.Dot(halfUp, halfUp), -1f, 1f);
            return Position + halfRight * right + halfUp * up;
        }

        public void DrawGizmo()
        {
            var a = Position - halfRight - halfUp;
            var b = Position + halfRight - halfUp;
            var c = Position + halfRight + halfUp;
            var d = Position - halfRight + halfUp;
            Gizmos.DrawLine(a, b);
            Gizmos.DrawLine(b, c);
            Gizmos.DrawLine(c, d);
            Gizmos.DrawLine(d, a);
            Gizmos.DrawLine(Position, Position + SurfaceNormal * 0.1f);
        }

        private bool Contains(Vector3 point)
        {
            var offset = point - Position;
            return Mathf.Abs(Vector3.Dot(offset, halfRight)) <= Vector3.Dot(halfRight, halfRight) &&
                   Mathf.Abs(Vector3.Dot(offset, halfUp)) <= Vector3.Dot(halfUp, halfUp);
        }
    }
}
