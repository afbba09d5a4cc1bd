/*
 * Draws a path of points, such as a predicted ball route, on the LineRenderer that
 * RequireComponent guarantees on this object; the renderer is cached once in Awake.
 */
using Ru.Mirefen.ProjectileMotionPlugin.Utility;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Camera {
    [RequireComponent(typeof(LineRenderer))]
    public class BallRouteRenderer : MonoBehaviour {
        private LineRenderer targetLineRenderer;

        public void RenderWay(Vector3[] way) {
            LineRendererUtility.RenderWay(targetLineRenderer, way);
        }

        private void Awake() {
            targetLineRenderer = GetComponent<LineRenderer>();
        }
    }
}
