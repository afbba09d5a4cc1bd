/*
 * Looks up the scene's table and wall quad raycasters by GameObject name once in Awake and exposes
 * them, with itself as the static Instance, to components that read them in Start or later. Two
 * grouped arrays are offered: AllRaycasters holds the five plain raycasters, and
 * RaycastersForUserServe holds the same set without the player wall. Both arrays are built on
 * first access and cached, so they capture the property values at that moment and must not be read
 * before Awake has run.
 */
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
    public class QuadRaycasterStorage : MonoBehaviour
    {
        private PingPongQuadRaycaster[] allRaycasters;
        private PingPongQuadRaycaster[] raycastersForUserServe;

        public static QuadRaycasterStorage Instance { get; private set; }
        public PingPongQuadRaycaster PlayerWallRaycaster { get; private set; }
        public PingPongQuadRaycaster BotWallRaycaster { get; private set; }
        public PingPongQuadRaycaster BotHalfRaycaster { get; private set; }
        public PingPongQuadRaycaster PlayerHalfRaycaster { get; private set; }
        public PingPongQuadRaycaster TableWireRaycaster { get; private set; }
        public VisualizedPingPongQuadRaycaster PlayerHalfServeRaycaster { get; private set; }
        public VisualizedPingPongQuadRaycaster PlayerBallPlacementRaycaster { get; private set; }

        public PingPongQuadRaycaster[] AllRaycasters
        {
            get
            {
                // The ??= style caching means a read before Awake would store null entries for
                // good.
                return allRaycasters ?? (allRaycasters = new PingPongQuadRaycaster[]
                {
                    PlayerWallRaycaster,
                    BotWallRaycaster,
                    PlayerHalfRaycaster,
                    BotHalfRaycaster,
                    TableWireRaycaster
                });
            }
        }

        public PingPongQuadRaycaster[] RaycastersForUserServe
        {
            get
            {
                // PlayerServeMaker passes this set to both its serve velocity calculation and its
                // bounce prediction.
                return raycastersForUserServe ?? (raycastersForUserServe = new PingPongQuadRaycaster[]
                {
                    BotWallRaycaster,
                    PlayerHalfRaycaster,
                    BotHalfRaycaster,
                    TableWireRaycaster
                });
            }
        }

        private void Awake()
        {
            Instance = this;

            // GameObject.Find only sees active objects, and a missing name returns null, so the
            // chained GetComponent call throws in Awake.
            PlayerWallRaycaster = GameObject.Find("PlayerWallRaycaster").GetComponent<PingPongQuadRaycaster>();
            BotWallRaycaster = GameObject.Find("BotWallRaycaster").GetComponent<PingPongQuadRaycaster>();
            BotHalfRaycaster = GameObject.Find("BotHalfRaycaster").GetComponent<PingPongQuadRaycaster>();
            PlayerHalfRaycaster = GameObject.Find("PlayerHalfRaycaster").GetComponent<PingPongQuadRaycaster>();
            TableWireRaycaster = GameObject.Find("TableWire").GetComponent<PingPongQuadRaycaster>();
            // These two use the visualized subtype, whose Visible flag PlayerServeMaker toggles
            // per serve stage.
            PlayerHalfServeRaycaster = GameObject.Find("PlayerHalfServeCollider").GetComponent<VisualizedPingPongQuadRaycaster>();
            PlayerBallPlacementRaycaster = GameObject.Find("PlayerBallPlacementCollider").GetComponent<VisualizedPingPongQuadRaycaster>();
        }
    }
}
