/*
 * Mirrors points and velocities through the table's origin, so a position or direction on one side
 * maps onto the other. Instance is set in Awake and must exist before either static method is
 * called.
 */
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Table
{
    public class Table : MonoBehaviour
    {
        public Transform TableOrigin;

        public static Table Instance { get; private set; }

        public static Vector3 ReflectPoint(Vector3 point)
        {
            var tableOrigin = Instance.TableOrigin.position;
            // Using the point's own height keeps y unchanged. With the origin at (0, 0.8, 0), the
            // point (0.5, 1, 1.2) maps to (-0.5, 1, -1.2).
            tableOrigin.y = point.y;
            return tableOrigin + (tableOrigin - point);
        }

        public static Vector3 ReflectVelocity(Vector3 velocity)
        {
            // Negating x and z reverses the horizontal direction, while vertical speed is kept.
            return new Vector3(-velocity.x, velocity.y, -velocity.z);
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
