/*
 * Moves this object to the opponent racket position received through the shared
 * NetworkMotionController, mirrored by Table.ReflectPoint, but only in multiplayer. It subscribes
 * in Start and unsubscribes in OnDestroy.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Networking;
using Ru.Mirefen.PingPongVR.Table;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR {
    public class NetworkBotRacket : MonoBehaviour {
        private NetworkMotionController motionController;
        void Start() {
			this.motionController = NetworkMotionController.Instance;
			this.motionController.OnReceivePlayerPosition += MovePosition;
		}

        void OnDestroy() {
			// The null check covers the object being destroyed before Start assigned the
			// controller.
			if (motionController != null) {
				this.motionController.OnReceivePlayerPosition -= MovePosition;
			}
		}

        void MovePosition(Vector3 position) {
			if ( Settings.CurrentGameType == Settings.GameType.MultiPlayer ) {
                this.transform.position = Table.Table.ReflectPoint( position );
            }
		}
    }
}
