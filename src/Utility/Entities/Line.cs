/*
 * A straight segment from A to B. It is a class, so a segment already kept in a list can still be
 * moved afterwards (the trajectory predictor cuts its last segment at the hit point that way).
 * Direction is the unit vector from A to B and Length the distance between them.
 */
using UnityEngine;

namespace Ru.Mirefen.Utility.Entities
{
    public class Line
    {
        public Vector3 A;
        public Vector3 B;

        public Vector3 Direction
        {
            get { return (B - A).normalized; }
        }

        public float Length
        {
            get { return Vector3.Distance(A, B); }
        }

        public void DrawLineGizmo()
        {
            Gizmos.DrawLine(A, B);
        }
    }
}
