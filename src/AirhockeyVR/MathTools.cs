/*
 * Finds where a line meets a plane: the line parameter is dot(planePoint - linePoint, normal)
 * divided by dot(lineVec, normal), and lineVec times that parameter is added to linePoint.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class MathTools
    {
        public static bool LinePlaneIntersection(out Vector3 intersection, Vector3 linePoint, Vector3 lineVec, Vector3 planeNormal, Vector3 planePoint)
        {
            intersection = Vector3.zero;
            float length, dotResult;

            dotResult = Vector3.Dot(planePoint - linePoint, planeNormal);
            length = Vector3.Dot(lineVec, planeNormal);

            // Zero means the line runs parallel to the plane, so the method returns false and
            // intersection stays zero.
            if (length != 0f)
            {
                length = dotResult / length;

                Vector3 vector = lineVec * length;

                intersection = linePoint + vector;
                return true;
            }

            return false;
        }

        public static Vector3 SetVectorLength(Vector3 vector, float size)
        {
            Vector3 vectorNormalized = Vector3.Normalize(vector);
            return vectorNormalized *= size;
        }
    }
}
