/*
 * Keeps the racket's local rotation within pitch and yaw limits. Each frame, including in the
 * editor, it clamps AngleX and AngleY into their bounds, writes the clamped values back to the
 * fields, and applies them. ProspectiveForward runs the same clamp and rotation math without
 * touching the transform, so callers can ask where the racket would point. GetSectorsXAngles
 * spreads evenly spaced pitch angles across the X range.
 */
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket
{
    [ExecuteInEditMode]
    public class RacketRotationConstraint : MonoBehaviour
    {
        public bool ReversedByY;

        public float AngleX;
        public float AngleY;

        public Vector2 XAxisBound = new Vector2(-70, 70);
        public Vector2 YAxisBound = new Vector2(-80, 80);

        public Vector3 BaseForward
        {
            get
            {
                // This is the forward for zero pitch and yaw after clamping. If zero lies outside
                // a bound, the nearest bound is used instead.
                return ProspectiveForward(0, 0);
            }
        }

        public float MinXAngle
        {
            get
            {
                return XAxisBound.x;
            }
        }

        public float MaxXAngle
        {
            get
            {
                return XAxisBound.y;
            }
        }

        public float MidXAngle
        {
            get
            {
                // With the default -70..70 this is 0, and with -30..90 it would be 30.
                return (MaxXAngle + MinXAngle) / 2.0f;
            }
        }

        public float MinYAngle
        {
            get
            {
                return YAxisBound.x;
            }
        }

        public float MaxYAngle
        {
            get
            {
                return YAxisBound.y;
            }
        }

        public float MidYAngle
        {
            get
            {
                // With the default -80..80 this is 0.
                return (MaxYAngle + MinYAngle) / 2.0f;
            }
        }

        public Vector3 ProspectiveForward(float angleX, float angleY)
        {
            // Requests outside the bounds give the forward at the nearest limit rather than beyond
            // it.
            var clampedAngles = ClampAngles(new Vector2(angleX, angleY));

            var rotation = CalculateRotation(clampedAngles.x, clampedAngles.y);
            var quaternion = Quaternion.Euler(rotation);
            var forward = quaternion * Vector3.forward;

            return forward;
        }

        public float[] GetSectorsXAngles(int count)
        {
            // Fewer than two sectors can't span the range, and the divisor count - 1 would be zero
            // or negative, so an empty array is returned.
            if (count < 2)
            {
                return new float[0];
            }

            var angles = new float[count];
            // Both ends are included. With the default bounds, count 3 gives -70, 0 and 70.
            var diff = (MaxXAngle - MinXAngle) / (count - 1);

            for (var index = 0; index < count; index++)
            {
                angles[index] = MinXAngle + diff * index;
            }

            return angles;
        }

        private void Update()
        {
            Apply();
        }

        private void Apply()
        {
            // Clamping writes back into the public fields, so out-of-range values set in the
            // Inspector are corrected there too.
            ClampAngles();
            ApplyRotation(AngleX, AngleY);
        }

        private void ClampAngles()
        {
            var clampedAngles = ClampAngles(new Vector2(AngleX, AngleY));
            AngleX = clampedAngles.x;
            AngleY = clampedAngles.y;
        }

        private void ApplyRotation(float angleX, float angleY)
        {
            transform.localRotation = Quaternion.Euler(CalculateRotation(angleX, angleY));
        }

        private Vector2 ClampAngles(Vector2 source)
        {
            Vector2 next = new Vector2
            {
                x = Mathf.Clamp(source.x, XAxisBound.x, XAxisBound.y),
                y = Mathf.Clamp(source.y, YAxisBound.x, YAxisBound.y)
            };

            return next;
        }

        private Vector3 CalculateRotation(float angleX, float angleY)
        {
            // ReversedByY turns the racket half a turn about Y, so a yaw of 10 becomes 190. Z is
            // copied from the current world rotation, so roll is carried over rather than
            // constrained.
            return new Vector3(angleX, ReversedByY ? angleY + 180.0f : angleY, transform.rotation.eulerAngles.z);
        }
    }
}
