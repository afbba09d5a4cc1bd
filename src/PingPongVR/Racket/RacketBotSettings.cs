/*
 * Holds the bot racket's move speed, which RacketBotLevelApply overwrites per level.
 */
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket {
    public class RacketBotSettings : MonoBehaviour {
        public float MoveSpeed = 3;
    }
}
