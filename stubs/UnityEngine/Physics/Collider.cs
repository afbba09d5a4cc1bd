// Stand-in for the engine's Collider and BoxCollider: no contacts are found here (the host makes
// them); a collider holds its enabled and trigger flags, and a box collider its centre and size,
// giving its world bounds and the box Physics.SphereCast sweeps against.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        /// <summary>The axis-aligned world box that holds the collider.</summary>
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        /// <summary>Centre in the object's local space.</summary>
        public Vector3 center { get; set; }

        /// <summary>Size in the object's local space (scaled by the transform).</summary>
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                var half = size * 0.5f;
                var min = transform.TransformPoint(center - half);
                var max = min;
                for (var i = 1; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                    var point = transform.TransformPoint(center + corner);
                    min = new Vector3(Mathf.Min(min.x, point.x), Mathf.Min(min.y, point.y), Mathf.Min(min.z, point.z));
                    max = new Vector3(Mathf.Max(max.x, point.x), Mathf.Max(max.y, point.y), Mathf.Max(max.z, point.z));
                }
                return new Bounds { min = min, max = max };
            }
        }
    }
}
