/*
 * Sends the ball back when it touches the player's racket. On a collision or trigger entry with an
 * object named like the ball, it picks a target in TargetZone shifted toward the side opposite the
 * racket. It then solves for a launch velocity whose peak height lies within MaxHeightRange. The
 * ball's current position and that velocity go to MakeReturn.
 */
using Ru.Mirefen.PingPongVR.Ball;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket
{
    public class RacketPlayerReturn : MonoBehaviour
    {
        public TargetZone TargetZone;

        private PingPongBall ball;
        public Vector2 ForceRange = new Vector2(6, 8);
        public Vector2 MaxHeightRange;

        private void Start()
        {
            ball = PingPongBall.Instance;
        }

        private void OnCollisionEnter(Collision collision)
        {
            HandleCollision(collision.gameObject);
        }

        private void OnTriggerEnter(Collider other)
        {
            HandleCollision(other.gameObject);
        }

        private void HandleCollision(GameObject hitObject)
        {
            // The ball is recognised by GameObject name, not by reference.
            if (hitObject.name == ball.name)
            {
                var startPoint = ball.Position;
                Debug.Log(startPoint);
                // When no solution fits the height range, CalculateServiceVelocity returns a
                // default Rotation, and its velocity is used as-is.
                var rotation = ServiceCalculationUtility.CalculateServiceVelocity(startPoint, GetTargetPosition(), ForceRange, MaxHeightRange, 0.25f);
                ball.MakeReturn(startPoint, rotation.Velocity);
            }
        }

        private Vector3 GetTargetPosition()
        {
            // The offset mirrors the racket's x and is clamped to ±1, so a racket at x = 0.4 aims
            // at offset -0.4. The second argument shrinks as the offset grows: 1.01 - |offset|,
            // clamped to 0–1. Offset 0 gives 1, 0.4 gives 0.61, and 1 gives 0.01.
            var horizontalOffset = -transform.position.x * 1.0f;
            horizontalOffset = Mathf.Clamp(horizontalOffset, -1f, 1f);
            TargetZone.ApplyRandomPositionWithSideOffset(horizontalOffset, Mathf.Clamp(1.01f - Mathf.Abs(horizontalOffset), 0.0f, 1.0f));
            return TargetZone.TargetPosition;
        }
    }
}
