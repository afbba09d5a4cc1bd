// Stand-in for the engine's Collider and BoxCollider: no contacts are found here (the host makes
// them); a collider holds its enabled and trigger flags, and a box collider its centre and size,
// the box Physics.SphereCast sweeps against.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        /// <summary>Centre in the object's local space.</summary>
        public Vector3 center { get; set; }

        /// <summary>Size in the object's local space (scaled by the transform).</summary>
        public Vector3 size { get; set; } = Vector3.one;
    }
}
