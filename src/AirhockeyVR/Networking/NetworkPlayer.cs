/*
 * On each tick of the shared updater, sends this player's position to the peer in multiplayer.
 * Touching the washer claims washer ownership for this side.
 */
using Ru.Mirefen.AirhockeyVR.Networking.GameController;

using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.Networking {
    public class NetworkPlayer : MonoBehaviour {
        private NetworkMotionController motionController;

        /// <summary>
        /// Caches the instance set in the motion controller's Awake, so that object must be active
        /// before this Start.
        /// </summary>
        private void Start() {

            motionController = NetworkMotionController.Instance;
            FiftyFPSFixedUpdate.Instance.OnTick += OnFixedUpdate;
        }

        private void OnFixedUpdate(float time, float fixedDeltaTime) {
            if (Settings.CurrentGameType == Settings.GameType.MultiPlayer) {
                motionController.SendPlayerPosition(transform);
            }
        }

        private void OnCollisionEnter(Collision collision) {
            // Matches the object name exactly; nothing is sent when no connection is bound.
            if (collision.gameObject.name == "Washer") {
                motionController.SelectWasherControl();
            }
        }
    }
}
