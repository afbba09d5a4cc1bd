/*
 * Rolls the racket about its own forward axis so its up side tilts toward the ball, with the
 * change smoothed each frame. Game controller events switch it on at pre-start, start and resume,
 * and off at pause, finish, interrupt and menu. Start must run first, since it caches the ball and
 * the transform.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.PingPongVR.Ball;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket
{
    public class RacketRotator : MonoBehaviour
    {
        public float SmoothSpeed = 5.0f;
        public bool Activate;

        private PingPongBall ball;
        private Transform targetTransform;
        private Quaternion targetRotation;

        private void Start()
        {
            ball = PingPongBall.Instance;
            targetTransform = GetComponent<Transform>();

            GameControllerTool.SubscribeToGameController(SwitchOn, SwitchOn, SwitchOff, SwitchOn, SwitchOff, SwitchOff, SwitchOff);
            GameControllerTool.SubscribeToNetworkGameController(SwitchOn, SwitchOn, SwitchOff, SwitchOn, SwitchOff, SwitchOff, SwitchOff);
        }

        private void Update()
        {
            RotateTowardBall();
        }

        private void SwitchOn()
        {
            Activate = true;
        }

        /// <summary>
        /// The finish callback's player argument is ignored. The parameterless SwitchOff forwards
        /// here.
        /// </summary>
        private void SwitchOff(PlayerType pt)
        {
            Activate = false;
        }

        private void SwitchOff()
        {
            SwitchOff(PlayerType.Player1);
        }

        private void RotateTowardBall()
        {
            if (!Activate)
            {
                return;
            }

            Vector3 pointToLook = ball.Position;
            Vector3 fwd = targetTransform.forward;
            // Projects the ball's position onto the plane through the world origin that is
            // perpendicular to the racket's forward.
            Vector3 projected = Vector3.ProjectOnPlane(pointToLook, fwd);

            Vector3 racketPosition = targetTransform.position;
            // A projected point below the racket is mirrored to the same distance above it, so the
            // up vector keeps pointing upward. For example, a racket at y 1 and a point at y 0.8
            // moves the point to 1.2.
            if (projected.y < racketPosition.y)
            {
                projected.y += (racketPosition.y - projected.y) * 2.0f;
            }

            Vector3 upwards = projected - racketPosition;

            // Forward is kept, and the up hint is the racket-to-point vector turned 90 degrees
            // about world Z, so only the roll changes.
            targetRotation = Quaternion.LookRotation(fwd, Quaternion.Euler(0, 0, 90) * upwards);
            // Unscaled delta time keeps the smoothing pace when the time scale is lowered. At
            // speed 5 and a 0.02 s frame, each frame covers 10% of the remaining gap.
            targetTransform.rotation = Quaternion.Lerp(targetTransform.rotation, targetRotation, SmoothSpeed * Time.unscaledDeltaTime);
        }
    }
}
