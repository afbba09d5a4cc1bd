/*
 * Predicts a falling path to a plane. The public entry accepts only starts strictly above the
 * plane's height, then wraps a Unity Plane in a raycast functor and runs SegmentAccumulator with
 * its default settings.
 */
using UnityEngine;

namespace Ru.Mirefen.Utility.TrajectoryPredictor
{
    public class TrajectoryToPlanePredictor : MonoBehaviour
    {
        public static bool PredictPathToHorizontalPlane(Vector3 currentVelocity, Vector3 currentPosition, Vector3 planePosition, Vector3 planeNormal, out PredictResult predictResult, float deltaTime = Constants.DefaultDeltaTime)
        {
            // Only the y coordinates are compared, whatever planeNormal is.
            if (currentPosition.y > planePosition.y)
            {
                return PredictPathToPlane(currentVelocity, currentPosition, planePosition, planeNormal, out predictResult, deltaTime);
            }
            Debug.Log("currentPosition.y > planePosition.y");
            predictResult = null;
            return false;
        }
 
        private static bool PredictPathToPlane(Vector3 currentVelocity, Vector3 currentPosition, Vector3 planePosition, Vector3 planeNormal, out PredictResult predictResult, float deltaTime = Constants.DefaultDeltaTime)
        {
            var plane = new Plane(planeNormal, planePosition);
            var functor = new PlaneRaycastFunctor() {Plane = plane};
            var segmentAccumulator = new SegmentAccumulator(currentVelocity, currentPosition, deltaTime, functor);
            predictResult = segmentAccumulator.Compute();
            // True whenever any segment exists, even when the plane was not reached within the
            // step limit; in that case Position is just the end of the last step.
            return (predictResult != null);
        }

        class PlaneRaycastFunctor : SegmentAccumulator.IRaycastFunctor
        {
            public Plane Plane {get; set;}
    
            public bool Raycast(Ray ray, out float distance)
            {
                return Plane.Raycast(ray, out distance);
            }
        }
    }
}
