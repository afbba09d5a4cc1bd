/*
 * LineRenderer extensions that draw a point array as a polyline, optionally recolored, and clear
 * it.
 */
using Ru.Mirefen.ProjectileMotionPlugin.Structs;

using UnityEngine;

namespace Ru.Mirefen.ProjectileMotionPlugin.Utility
{
    public static class LineRendererUtility
    {
        public static void RenderWay(this LineRenderer lineRenderer, Vector3[] wayPoints)
        {
            // The vertex count is set to the array length first, so the line has one vertex per
            // waypoint; an empty array draws nothing.
            lineRenderer.SetVertexCount(wayPoints.Length);
            lineRenderer.SetPositions(wayPoints);
        }

        public static void RenderWay(this LineRenderer lineRenderer, Vector3[] wayPoints, Color color)
        {
            lineRenderer.SetColors(color, color);
            RenderWay(lineRenderer, wayPoints);
        }

        public static void ClearWay(this LineRenderer lineRenderer)
        {
            lineRenderer.SetVertexCount(0);
        }
    }
}
