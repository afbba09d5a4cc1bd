/*
 * Draws a predicted trajectory as a LineRenderer built from the prediction's path segments.
 */
using Ru.Mirefen.Utility;
using TrajectoryPredictor = Ru.Mirefen.Utility.TrajectoryPredictor;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
    [RequireComponent(typeof(LineRenderer))]
    public class RacketTrajectoryRender : MonoBehaviour
    {
        private LineRenderer _targetLineRenderer;

        private void Awake()
        {
            _targetLineRenderer = GetComponent<LineRenderer>();
        }

        public void Render(TrajectoryPredictor.PredictResult predictResult)
        {
            var path = predictResult.Path;
            // Each segment adds its two endpoints, so segment i fills vertices 2i and 2i+1. Three
            // segments give six vertices, and segments that meet at a point repeat it.
            _targetLineRenderer.SetVertexCount(path.Length * 2);

            for (int i = 0; i < path.Length; i++)
            {
                _targetLineRenderer.SetPosition(i * 2, path[i].A);
                _targetLineRenderer.SetPosition(i * 2 + 1, path[i].B);
            }
        }
    }
}
