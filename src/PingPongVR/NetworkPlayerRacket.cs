/*
 * Sends this object's transform through NetworkMotionController on each tick of the
 * FiftyFPSFixedUpdate timer, but only while the game type is multiplayer.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Networking;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR {
    public class NetworkPlayerRacket : MonoBehaviour {
        private NetworkMotionController motionController;

        void Start() {
            motionController = NetworkMotionController.Instance;

            FiftyFPSFixedUpdate.Instance.OnTick += OnFixedUpdate;
		}

        void OnFixedUpdate(float time, float fixedDeltaTime) {
            if (Settings.CurrentGameType == Settings.GameType.MultiPlayer) {
                motionController.SendPlayerPosition(this.transform);
            }
        }
    }
}
