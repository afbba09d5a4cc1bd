/*
 * Relays per-frame motion between the local scene and the connected peer. Send methods push player
 * and washer positions over the current connection, and incoming positions, velocities and
 * gameplay messages are re-raised as plain actions for scene objects. StartGame binds a connection
 * and subscribes to its events; StopGame unsubscribes and clears it. Every send and ownership call
 * checks the connection first, so each does nothing outside a match. Washer ownership requests are
 * passed to the network game controller, which stores and syncs them.
 */
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.AirhockeyVR.Networking.Lobby;
using System;
using Ru.Mirefen.SocketMessagingV2;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.Networking {
    public class NetworkMotionController : MonoBehaviour {
        public NetworkGameControllerBehaviour GameController;

        /// <summary>
        /// Set in Awake; with several instances, the last one awakened is kept.
        /// </summary>
        public static NetworkMotionController Instance { get; private set; }
        public StormHockeyConnection Connection { get; private set; }
        /// <summary>
        /// Reads through the scene behaviour to its controller, so both must exist and a match must
        /// have created its state.
        /// </summary>
        public bool IsAmWasherOwner => GameController.GameController.IsAmWasherOwner;

        public void SendPlayerPosition(Transform player) {
            if (Connection != null) {
                Connection.SendPlayerPosition(player.position);
            }
        }

        public void SendWasherPosition(Transform washer) {
            if (Connection != null) {
                Connection.SendWasherPosition(washer.position);
            }
        }

        public void SendWasherPosition(Vector3 position) {
            if (Connection != null) {
                Connection.SendWasherPosition(position);
            }
        }

        /// <summary>
        /// Sends the local position and RbVelocity reduced to the table plane: x stays x, z becomes
        /// the second component, and y is dropped. Example: position (0.2, 0.9, -0.5) goes out as
        /// (0.2, -0.5).
        /// </summary>
        public void SendWasherPositionAndVelocity(Washer washer) {
            if (Connection != null) {
                var washerPosition = washer.transform.localPosition;
                var washerVelocity = washer.RbVelocity;
                Connection.SendWasherPositionAndVelocity(new Vector2(washerPosition.x, washerPosition.z),
                                                         new Vector2(washerVelocity.x, washerVelocity.z));
            }
        }

        /// <summary>
        /// Unlike the washer, the ball keeps all three components while going through the same
        /// connection method.
        /// </summary>
        public void SendPingPongBallPositionAndVelocity(Vector3 position, Vector3 velocity) {
            if (Connection != null) {
                Connection.SendWasherPositionAndVelocity(position, velocity);
            }
        }

        /// <summary>
        /// Empty default delegates let the receive callbacks invoke these without null checks.
        /// </summary>
        public Action<Vector3> OnReceivePlayerPosition = delegate { };
        public Action<Vector3> OnReceiveWasherPosition = delegate { };
        public Action<Vector3, Vector3> OnReceiveWasherPositionAndVelocity = delegate { };
        public Action<GamePlayMessage> OnReceiveGamePlayMessage = delegate { };

        /// <summary>
        /// Claims the washer for this side; the controller writes the new owner into the shared
        /// state and sends it.
        /// </summary>
        public void SelectWasherControl() {
            if (Connection != null) {
                GameController.GameController.SetMeAsWasherOwner();
            }
        }

        public void GiveWasherControlToRival() {
            if (Connection != null) {
                GameController.GameController.SetRivalAsWasherOwner();
            }
        }

        public void StartGame(StormHockeyConnection gameWith) {
            Connection = gameWith;
            SubscribeToConnection();
        }

        /// <summary>
        /// Must follow StartGame, since releasing reads the connection before it is cleared.
        /// </summary>
        public void StopGame() {
            ReleaseConnection();
            Connection = null;
        }

        public void SendGamePlayMessage(GamePlayMessage message) {
            if (Connection != null) {
                Connection.SendGamePlayMessage(message);
            }
        }

        private void Awake() { Instance = this; }

        private void SubscribeToConnection() {
            Connection.OnReceivePlayerPosition += OnReceivePlayerPositionCallback;
            Connection.OnReceiveWasherPosition += OnReceiveWasherPositionCallback;
            Connection.OnReceiveWasherPositionAndVelocity += OnReceiveWasherPositionAndVelocityCallback;
            Connection.OnReceiveGamePlayMessage += OnReceiveGamePlayMessageCallBack;
        }

        private void ReleaseConnection() {
            Connection.OnReceivePlayerPosition -= OnReceivePlayerPositionCallback;
            Connection.OnReceiveWasherPosition -= OnReceiveWasherPositionCallback;
            Connection.OnReceiveWasherPositionAndVelocity -= OnReceiveWasherPositionAndVelocityCallback;
            Connection.OnReceiveGamePlayMessage -= OnReceiveGamePlayMessageCallBack;
        }

        /// <summary>
        /// The receive callbacks drop the sender connection and forward the payload unchanged. They
        /// fire only while subscribed, between StartGame and StopGame.
        /// </summary>
        private void OnReceiveGamePlayMessageCallBack(GamePlayMessage gamePlayMessage, Connection connection) {
            OnReceiveGamePlayMessage(gamePlayMessage);
        }

        private void OnReceiveWasherPositionAndVelocityCallback(Vector3 position, Vector3 velocity,
                                                                Connection connection) {
            OnReceiveWasherPositionAndVelocity(position, velocity);
        }

        private void OnReceivePlayerPositionCallback(Vector3 playerPosition, Connection connection) {
            OnReceivePlayerPosition(playerPosition);
        }

        private void OnReceiveWasherPositionCallback(Vector3 washerPosition, Connection connection) {
            OnReceiveWasherPosition(washerPosition);
        }
    }
}
