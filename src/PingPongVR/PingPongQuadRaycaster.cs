/*
 * Tags a quad raycaster with a code, set per instance, naming the wall, half or wire region it
 * covers.
 */
using Ru.Mirefen.Utility.Math.Raycast;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
    public class PingPongQuadRaycaster : QuadRaycaster
    {
        public RaycasterCode Code;

        public enum RaycasterCode
        {
            PlayerWall,
            BotWall,
            PlayerHalf,
            PlayerHalfServeCollider,
            PlayerBallPlacementCollider,
            BotHalf,
            TableWire
        }
    }
}
