/*
 * Handles the networked side of the ball. When the local player returns the ball, it takes control
 * and sends the return. While the local player is serving, it sends the ball transform on every
 * tick. Positions and velocities from the opponent are mirrored through Table reflection before
 * they are applied.
 */
using Ru.Mirefen.AirhockeyVR.Networking;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Ball
{
    public class NetworkPingPongBall : NetworkPingPongBallSetupLayer
    {
        public void OnMakeReturn(Vector3 position, Vector3 velocity)
        {
            //Ответил
            motionController.SelectWasherControl();
            // Control is selected before the return is sent.
            motionController.SendPingPongBallPositionAndVelocity(position, velocity);
        }

        protected override void OnFixedUpdate(float time, float fixedDeltaTime)
        {
            base.OnFixedUpdate(time, fixedDeltaTime);
            // amIServing is set and cleared by OnStartServe/OnStopServe in the base layer, so the
            // stream runs only while the serve is held.
            if (IsGameStarted() && amIServing)
            {
                motionController.SendWasherPosition(ball.BallTransform);
            }
        }

        protected override void OnReceiveWasherPosition(Vector3 position)
        {
            // Only the transform moves here. The rigidbody velocity is left as it was.
            ball.Position = Table.Table.ReflectPoint(position);
        }

        protected override void OnWasherOwnerChangedCallback(PlayerType playerType)
        {

        }

        protected override void OnReceiveWasherPositionAndVelocity(Vector3 position, Vector3 velocity)
        {
            ball.Position = Table.Table.ReflectPoint(position);
            // SetVelocity also starts a fresh trajectory prediction, which a plain position update
            // does not.
            ball.SetVelocity(Table.Table.ReflectVelocity(velocity));
        }
    }
}
