// Stand-in for the engine's RaycastHit: where a cast met a collider.
namespace UnityEngine
{
    public struct RaycastHit
    {
        /// <summary>The point on the collider's surface.</summary>
        public Vector3 point { get; set; }

        /// <summary>The surface normal there.</summary>
        public Vector3 normal { get; set; }

        /// <summary>How far the cast travelled to the hit.</summary>
        public float distance { get; set; }

        public Collider collider { get; set; }
    }
}
