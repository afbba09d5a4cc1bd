/*
 * Draws projectile paths through LineRenderer children of this object. Both Render overloads first
 * get renderers from GetLineRenderers, which blanks every existing child line and adds new
 * children when too few exist, then fill the chosen ones with points. One overload draws a ready
 * list of way points. The other turns each valid angle result into two predicted arcs, one per
 * rotation, by computing a velocity and sampling a simple path over time.
 */
using Ru.Mirefen.ProjectileMotionPlugin.Structs;
using UnityEngine;
using System.Linq;
using Ru.Mirefen.ProjectileMotionPlugin.Utility;

namespace Ru.Mirefen.ProjectileMotionPlugin.Test
{
    public class AnglesResultRenderer : MonoBehaviour
    {
        public Material LineRenderMaterial;

        public void Render(Vector3[] wayPoints)
        {
            var lineRenderers = GetLineRenderers(1);
            LineRendererUtility.RenderWay(lineRenderers[0], wayPoints);
        }

        public void Render(float predictTime, float deltaTime, params FindAngleResult[] results)
        {
            // Invalid results are dropped first so that each kept result gets exactly two lines;
            // with three results of which two are valid, four renderers are requested.
            var validResults = results.ToList().FindAll(x => x.IsValid).ToArray();
            var lineRenderers = GetLineRenderers(validResults.Length * 2);

            for (var i = 0; i < validResults.Length; i++)
            {
                // Result i takes renderers 2i and 2i+1, so result 1 draws on indices 2 and 3.
                RenderPredict(validResults[i], predictTime, deltaTime, lineRenderers.ToList().GetRange(i * 2, 2).ToArray());
            }
        }

        LineRenderer[] GetLineRenderers(int count) 
        {
            var renderers = GetComponentsInChildren<LineRenderer>();
            foreach (var lineRenderer in renderers)
            {
                // Every line is blanked first, so lines left over from a larger earlier render
                // vanish when fewer are needed now.
                lineRenderer.SetVertexCount(0);
            }

            if (renderers.Length < count)
            {
                var wCount = count - renderers.Length;

                for (var i = 0; i < wCount; i++)
                {
                    var go = new GameObject();
                    go.transform.parent = transform;
                    var lr = go.AddComponent<LineRenderer>();
                    lr.material = LineRenderMaterial;
                    lr.SetWidth(0.01f, 0.01f);
                }

                // The recursive call queries the children again so the new renderers are also
                // blanked and counted; on that pass there are enough and it returns.
                return GetLineRenderers(count);
            }

            return renderers.ToList().GetRange(0, count).ToArray();
        }

        void RenderPredict(FindAngleResult result, float predictTime, float deltaTime, params LineRenderer[] renderers)
        {
            RenderPredict(result.FirstRotation.Angles, result.StartPoint, 
                          result.InitialForce, predictTime, deltaTime,
                          renderers[0]);
            RenderPredict(result.SecondRotation.Angles, result.StartPoint,
                          result.InitialForce, predictTime, deltaTime,
                          renderers[1]);
        }

        void RenderPredict(Vector2 angle, Vector3 startPosition, float forceFactor, float predictTime, float deltaTime, LineRenderer lineRenderer)
        {
            var velocity = ProjectileMotionHelper.Calculate3DVelocity(angle, forceFactor);
            var points = ProjectilePredictor.PredictSimple(startPosition, velocity, predictTime, deltaTime);

            LineRendererUtility.RenderWay(lineRenderer, points);
        }
    }
}
