// Stand-in for the engine's Bounds: an axis-aligned box kept as centre and extents (half the size).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        // Named as the engine stores them in scene files (m_Center, m_Extent).
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Extent;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 extents => m_Extent;
        public Vector3 size => m_Extent * 2f;

        // Setting min or max keeps the other corner and moves the centre.
        public Vector3 min { get => m_Center - m_Extent; set => SetMinMax(value, max); }
        public Vector3 max { get => m_Center + m_Extent; set => SetMinMax(min, value); }

        void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extent = (max - min) * 0.5f;
            m_Center = min + m_Extent;
        }

        // True when the point is inside or on the box.
        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x
                && point.y >= lo.y && point.y <= hi.y
                && point.z >= lo.z && point.z <= hi.z;
        }

        // The point itself when inside, else the nearest point on the box.
        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
        }
    }
}
