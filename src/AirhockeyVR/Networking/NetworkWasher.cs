/*
 * Keeps the puck in step between two networked players. Start finds the Washer and subscribes to
 * the two receive events of NetworkMotionController and to the tick of FiftyFPSFixedUpdate. On
 * each tick in a started multiplayer game, the side that owns the puck sends its position and
 * velocity. The other side only applies what arrives, mirrored into its own table frame. Collision
 * between the Washer and Player layers is switched on and off through IsWasherKinematic, not
 * through the rigidbody.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public class NetworkWasher : MonoBehaviour
    {
        Washer washer;
        Transform washerTransform;

        NetworkMotionController motionController;

        int washerLayer;
        int playerLayer;

        /// <summary>
        /// Reads and writes a global Physics setting: true means all Washer-layer and Player-layer
        /// colliders ignore each other, not only this puck.
        /// </summary>
        bool IsWasherKinematic
        {
            get { return Physics.GetIgnoreLayerCollision(washerLayer, playerLayer); }
            set { Physics.IgnoreLayerCollision(washerLayer, playerLayer, value); }
        }

        void Start()
        {
            washer = FindObjectOfType<Washer>();
            washerTransform = washer.transform;

            motionController = NetworkMotionController.Instance;
            motionController.OnReceiveWasherPosition += OnReceiveWasherPosition;
            motionController.OnReceiveWasherPositionAndVelocity += OnReceiveWasherPositionAndVelocity;

            FiftyFPSFixedUpdate.Instance.OnTick += OnFixedUpdate;

            washerLayer = LayerMask.NameToLayer("Washer");
            playerLayer = LayerMask.NameToLayer("Player");
        }

        void OnFixedUpdate(float time, float fixedDeltaTime)
        {
            if (Settings.CurrentGameType == Settings.GameType.MultiPlayer)
            {
                if (IsGameStarted())
                {
                    if (motionController.IsAmWasherOwner)
                    {
                        motionController.SendWasherPositionAndVelocity(washer);

                        if (IsWasherKinematic)
                            IsWasherKinematic = false;
                    }
                    else
                    {
                        // On the receiving side, collisions with the player are ignored while the
                        // puck's local z is above zero and restored once it is at or below zero.
                        IsWasherKinematic = (washerTransform.localPosition.z > 0f);
                    }
                }
                else
                {
                    washer.RbCheckAndSleep();
                }
            }
        }
        
        void OnReceiveWasherPosition(Vector3 position)
        {
            if (IsGameStarted() && Settings.CurrentGameType == Settings.GameType.MultiPlayer && !motionController.IsAmWasherOwner)
            {
                // Received x and y become negated local x and z, and the height is fixed; a
                // received (0.3, -0.2) places the puck at local (-0.3, 0.83, 0.2).
                Vector3 mirroredSentPosition = new Vector3(-position.x, 0.83f, -position.y);
                washer.transform.localPosition = mirroredSentPosition;
            }
        }

        void OnReceiveWasherPositionAndVelocity (Vector3 position, Vector3 velocity)
        {
            if (IsGameStarted() && Settings.CurrentGameType == Settings.GameType.MultiPlayer && !motionController.IsAmWasherOwner)
            {
                Vector3 mirroredSentPosition = new Vector3(-position.x, 0.83f, -position.y);
                washer.transform.localPosition = mirroredSentPosition;
                // The vertical velocity is kept from the local rigidbody; only the horizontal part
                // is mirrored.
                washer.RbVelocity = new Vector3(-velocity.x, washer.RbVelocity.y, -velocity.y);
            }
        }

        bool IsGameStarted()
        {
            return motionController.GameController.GameController.CurrentStatus == Game.GameStatus.Game;
        }
    }
}
