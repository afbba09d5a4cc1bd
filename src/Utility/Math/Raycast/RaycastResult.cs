/*
 * Result of a ray test: whether it hit, an Enter value and a surface normal.
 */
using UnityEngine;

namespace Ru.Mirefen.Utility.Math.Raycast
{
    public struct RaycastResult
    {
        public bool IsIntersected;
        public float Enter;
        public Vector3 Normal;
    }
}
