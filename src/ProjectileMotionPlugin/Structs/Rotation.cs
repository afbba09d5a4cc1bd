/*
 * Groups a pair of angles, a velocity vector and a maximum height as one value.
 */
using UnityEngine;

namespace Ru.Mirefen.ProjectileMotionPlugin.Structs
{
    public struct Rotation
    {
        public Vector2 Angles;
        public Vector3 Velocity;
        public float MaximumHeight;
    }
}
