// Stand-in for the engine's Physics: gravity, the layer-collision ignore table, and SphereCast as
// real geometry against the scene's active, enabled box colliders (no collision solving: contacts
// come from the host). A new scene resets gravity and the table.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Physics
    {
        // Objects on the engine's "Ignore Raycast" layer are left out of casts.
        private const int IgnoreRaycastLayer = 2;

        private static readonly bool[,] ignoredLayers = new bool[32, 32];

        static Physics()
        {
            Engine.ResetRequested += () =>
            {
                gravity = DefaultGravity;
                Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            };
        }

        private static Vector3 DefaultGravity
        {
            get { return new Vector3(0f, -9.81f, 0f); }
        }

        public static Vector3 gravity { get; set; } = DefaultGravity;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1, layer2] = ignore;
            ignoredLayers[layer2, layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignoredLayers[layer1, layer2];
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance);
        }

        /// <summary>
        /// Sweeps a sphere from origin along direction and reports the first box collider it meets within
        /// maxDistance: the point on the collider, its normal there and how far the sphere went.
        /// A collider the sphere already overlaps at the start is not hit, as in the engine.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            if (direction.magnitude == 0f)
            {
                return false;
            }
            var found = false;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || box.gameObject.layer == IgnoreRaycastLayer)
                {
                    continue;
                }
                RaycastHit hit;
                if (SweepBox(box, origin, radius, direction, out hit) && hit.distance <= maxDistance && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        // Works in the box's frame (its rotation, unscaled), where the box is [-h, h] on each axis and
        // the sphere stays a sphere. The sphere's centre first touches the box where the ray enters
        // the box grown by the radius: a face moved out by the radius, a cylinder round an edge or a
        // sphere round a corner, whichever is met first.
        private static bool SweepBox(BoxCollider box, Vector3 origin, float radius, Vector3 direction, out RaycastHit hit)
        {
            hit = new RaycastHit();
            var transform = box.transform;
            var rotation = transform.rotation;
            var inverse = Quaternion.Inverse(rotation);
            var boxCenter = transform.TransformPoint(box.center);
            var scaledSize = Vector3.Scale(box.size, transform.lossyScale);
            var h = new[] { Math.Abs(scaledSize.x) / 2f, Math.Abs(scaledSize.y) / 2f, Math.Abs(scaledSize.z) / 2f };
            var o = ToArray(inverse * (origin - boxCenter));
            var d = ToArray(inverse * direction);

            var outside = 0f;
            for (var a = 0; a < 3; a++)
            {
                var gap = Math.Max(Math.Abs(o[a]) - h[a], 0f);
                outside += gap * gap;
            }
            if (outside <= radius * radius)
            {
                return false;
            }

            var best = float.PositiveInfinity;
            var normal = new float[3];
            for (var a = 0; a < 3; a++)
            {
                var b = (a + 1) % 3;
                var c = (a + 2) % 3;
                for (var s = -1; s <= 1; s += 2)
                {
                    // The face whose normal is s along axis a.
                    var plane = s * (h[a] + radius);
                    if (s * o[a] >= h[a] + radius && s * d[a] < 0f)
                    {
                        var t = (plane - o[a]) / d[a];
                        if (t < best && Math.Abs(o[b] + t * d[b]) <= h[b] && Math.Abs(o[c] + t * d[c]) <= h[c])
                        {
                            best = t;
                            normal = new float[3];
                            normal[a] = s;
                        }
                    }
                    if (radius <= 0f)
                    {
                        continue;
                    }
                    // The four edges along axis a, at the ends of axes b and c.
                    for (var s2 = -1; s2 <= 1; s2 += 2)
                    {
                        var qb = o[b] - s * h[b];
                        var qc = o[c] - s2 * h[c];
                        var aa = d[b] * d[b] + d[c] * d[c];
                        var bb = qb * d[b] + qc * d[c];
                        var cc = qb * qb + qc * qc - radius * radius;
                        var discriminant = bb * bb - aa * cc;
                        if (aa <= 0f || cc < 0f || discriminant < 0f)
                        {
                            continue;
                        }
                        var t = (-bb - (float)Math.Sqrt(discriminant)) / aa;
                        if (t >= 0f && t < best && Math.Abs(o[a] + t * d[a]) <= h[a])
                        {
                            best = t;
                            normal = new float[3];
                            normal[b] = (qb + t * d[b]) / radius;
                            normal[c] = (qc + t * d[c]) / radius;
                        }
                    }
                }
            }
            if (radius > 0f)
            {
                // The eight corners.
                for (var i = 0; i < 8; i++)
                {
                    var m = new[] { o[0] - ((i & 1) == 0 ? -h[0] : h[0]), o[1] - ((i & 2) == 0 ? -h[1] : h[1]), o[2] - ((i & 4) == 0 ? -h[2] : h[2]) };
                    var mb = m[0] * d[0] + m[1] * d[1] + m[2] * d[2];
                    var mc = m[0] * m[0] + m[1] * m[1] + m[2] * m[2] - radius * radius;
                    var discriminant = mb * mb - mc;
                    if (mc < 0f || discriminant < 0f)
                    {
                        continue;
                    }
                    var t = -mb - (float)Math.Sqrt(discriminant);
                    if (t >= 0f && t < best)
                    {
                        best = t;
                        normal = new[] { (m[0] + t * d[0]) / radius, (m[1] + t * d[1]) / radius, (m[2] + t * d[2]) / radius };
                    }
                }
            }
            if (float.IsPositiveInfinity(best))
            {
                return false;
            }

            var localNormal = new Vector3(normal[0], normal[1], normal[2]);
            var localCenter = new Vector3(o[0] + best * d[0], o[1] + best * d[1], o[2] + best * d[2]);
            hit.normal = rotation * localNormal;
            hit.point = boxCenter + rotation * (localCenter - localNormal * radius);
            hit.distance = best;
            hit.collider = box;
            return true;
        }

        private static float[] ToArray(Vector3 v)
        {
            return new[] { v.x, v.y, v.z };
        }
    }
}
