/*
 * Static vector helpers for line-plane intersection, vector resizing, facing tests, range checks,
 * pivot rotation and linear remapping; none of them keeps state.
 */
using UnityEngine;

namespace Ru.Mirefen.Utility
{
    public class MathTools
    {
        public static bool LinePlaneIntersection(out Vector3 intersection, Vector3 linePoint, Vector3 lineVec, Vector3 planeNormal, Vector3 planePoint)
        {
            intersection = Vector3.zero;

            //calculate distance between lineVec and plane
            var dotNumerator = Vector3.Dot(planePoint - linePoint, planeNormal);
            var dotDenominator = Vector3.Dot(lineVec, planeNormal);

            // A zero denominator means lineVec runs along the plane, so there is no single hit;
            // intersection stays at zero and false is returned.
            if (dotDenominator != 0f)
            {
                var length = dotNumerator / dotDenominator;
                // Walks lineVec length times. Example: linePoint (0,5,0), lineVec (0,-2,0) and a
                // plane through the origin with normal up give numerator -5, denominator -2,
                // length 2.5 and intersection (0,0,0).
                var vector = lineVec * length;
                intersection = (linePoint + vector);
                return true;
            }
            return false; //error ("Completely parallel or perpendicular line and plane.");
        }

        public static Vector3 SetVectorLength(Vector3 vector, float size)
        {

            //normalize the vector
            var vectorNormalized = Vector3.Normalize(vector);

            //scale the vector
            return vectorNormalized *= size;
        }

        public static bool IsLookDirectionsCrossed(Vector3 forwardA, Vector3 forwardB)
        {
            // Mathf.Sign returns 1 for zero, so perpendicular directions count as not crossed; the
            // result is true only when the angle between them exceeds 90 degrees.
            return Mathf.Sign(Vector3.Dot(forwardA, forwardB)) < 0;
        }

        public static Vector3 CalculateBissectorBetweenTreePoint(Vector3 targetPoint, Vector3 pointA, Vector3 pointB)
        {
            var vectorA = pointA - targetPoint;
            var vectorB = pointB - targetPoint;
            return vectorB + vectorA;
        }

        public static bool IsValueInRange(float value, float a, float b)
        {
            var min = Mathf.Min(a, b);
            var max = Mathf.Max(a, b);
            return min <= value && value <= max;
        }

        public static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Quaternion rot)
        {
            var relPos = point - pivot;
            relPos = rot * relPos;
            point = relPos + pivot;
            return point;
        }

        public static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
        {
            var relPos = point - pivot;
            relPos = Quaternion.Euler(angles) * relPos;
            point = relPos + pivot;
            return point;
        }

        public static float Remap(float value, float from1, float to1, float from2, float to2)
        {
            // Linear and unclamped: Remap(5, 0, 10, 100, 200) gives 150 and Remap(15, 0, 10, 100,
            // 200) gives 250. Equal from1 and to1 divide by zero.
            return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
        }
    }
}
