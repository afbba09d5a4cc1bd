/*
 * Holds one difficulty level's settings as an asset creatable from the editor menu: time scale,
 * bot movement speed, energy limits and racket collider size.
 */
using UnityEngine;

namespace Ru.Mirefen.PingPongVR {
    [CreateAssetMenu()]
    public class BotLevelStorage : ScriptableObject {
        public float TimeScale;
        public float BotMoveSpeed;
        public EnergySettings Energy;
        public Vector3 RacketColliderSize;

        [System.Serializable]
        public struct EnergySettings {
            public float MaxValue;
            public float RestoreSpeed;
            public float FullTrashold;
        }
    }
}
