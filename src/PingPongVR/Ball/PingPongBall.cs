/*
 * Singleton facade over the ball's physics and lifecycle. Awake caches the sibling components,
 * records the start position and puts the rigidbody to sleep. Start subscribes the same handlers
 * to both the local and the network game controller. Through these, game events sleep or wake the
 * body, reset its position and toggle physics sound. Velocity changes go through SetVelocity,
 * which also starts a new prediction. Returns and serve actions are passed to NetworkPingPongBall.
 */
using DG.Tweening;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Game;
using Ru.Mirefen.PingPongVR.Ball.History;
using UnityEngine;
using UnityEngine.Events;

namespace Ru.Mirefen.PingPongVR.Ball
{
    [RequireComponent(typeof(PingPongBallPredictor))]
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(PingPongBallHistory))]
    public class PingPongBall : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; the last ball to awake is the one exposed.
        /// </summary>
        public static PingPongBall Instance { get; private set; }
        public Transform BallTransform { get; private set; }
        public PingPongBallPredictor Predictor { get; private set; }
        public PingPongBallHistory History { get; private set; }
        /// <summary>
        /// Fetched with GetComponent and not listed in RequireComponent, so it is null when the
        /// object has no LineRenderer.
        /// </summary>
        public LineRenderer PathLineRenderer { get; private set; }

        public Vector3 Position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public bool IsKinematic
        {
            get { return RigidBody.isKinematic; }
            set { RigidBody.isKinematic = value; }
        }

        public bool ColliderEnabled
        {
            get { return targetCollider.enabled; }
            set { targetCollider.enabled = value; }
        }

        private Rigidbody RigidBody { get; set; }
        /// <summary>
        /// Captured in Awake. Interrupt, finish and game start move the ball back here.
        /// </summary>
        private Vector3 startPosition;
        private PhysSound.PhysSoundObject physSoundObject;
        /// <summary>
        /// Serve methods call it unconditionally, while MakeReturn calls it only in multiplayer.
        /// </summary>
        private NetworkPingPongBall networkPingPongBall;
        private Collider targetCollider;

        public void Sleep()
        {
            RigidBody.Sleep();
        }

        public void WakeUp()
        {
            RigidBody.WakeUp();
        }

        public void SetVelocity(Vector3 velocity)
        {
            RigidBody.velocity = velocity;
            // The predictor waits two physics steps, then reads the rigidbody's position and
            // velocity.
            Predictor.ProvokePredict();
        }

        public void MakeReturn(Vector3 position, Vector3 velocity)
        {
            // The local velocity is applied first in every mode; the network send follows only in
            // multiplayer.
            SetVelocity(velocity);
            if (Settings.IsMultiPlayer)
            {
                networkPingPongBall.OnMakeReturn(position, velocity);
            }
        }

        public void OnStartServe()
        {
            // The collider is off from serve start until OnStopServe turns it back on, so no
            // collision events happen while the serve is held.
            ColliderEnabled = false;
            networkPingPongBall.OnStartServe();
        }

        public void OnStopServe()
        {
            ColliderEnabled = true;
            networkPingPongBall.OnStopServe();
        }

        public void OnPreStopServe()
        {
            networkPingPongBall.OnPreStopServe();
        }

        protected void Awake()
        {
            Instance = this;

            RigidBody = GetComponent<Rigidbody>();
            Predictor = GetComponent<PingPongBallPredictor>();
            BallTransform = GetComponent<Transform>();
            History = GetComponent<PingPongBallHistory>();
            PathLineRenderer = GetComponent<LineRenderer>();
            physSoundObject = GetComponent<PhysSound.PhysSoundObject>();
            networkPingPongBall = GetComponent<NetworkPingPongBall>();
            targetCollider = GetComponent<Collider>();

            startPosition = transform.position;

            // The ball starts asleep until a game event wakes it.
            Sleep();
        }

        private void Start()
        {
            // The same handler set is subscribed to both controllers, so either controller's
            // events drive the same behaviour.
            GameControllerTool.SubscribeToGameController(OnGameStart, OnPreGameStart, OnGamePause, OnGameResume,
                OnGameFinish, OnGameInterrupt, OnMenuOpen);
            GameControllerTool.SubscribeToNetworkGameController(OnGameStart, OnPreGameStart, OnGamePause, OnGameResume,
                OnGameFinish, OnGameInterrupt, OnMenuOpen);
        }

        private void OnMenuOpen()
        {
            Sleep();
            physSoundObject.enabled = false;
        }

        /// <summary>
        /// Interrupt and finish both sleep the body, return it to the start position and silence
        /// it.
        /// </summary>
        private void OnGameInterrupt()
        {
            Sleep();
            Position = startPosition;
            physSoundObject.enabled = false;
        }

        private void OnGameFinish(PlayerType arg0)
        {
            Sleep();
            Position = startPosition;
            physSoundObject.enabled = false;
        }

        /// <summary>
        /// Resume only wakes the body and enables sound. The position is kept.
        /// </summary>
        private void OnGameResume()
        {
            WakeUp();
            physSoundObject.enabled = true;
        }

        private void OnGamePause()
        {
            Sleep();
            physSoundObject.enabled = false;
        }

        private void OnPreGameStart()
        {
            // Physics wakes here but sound stays off. OnGameStart then sleeps the body, resets it
            // to startPosition and turns sound on.
            WakeUp();
            physSoundObject.enabled = false;
        }

        private void OnGameStart()
        {
            Sleep();
            Position = startPosition;
            physSoundObject.enabled = true;
        }
    }
}
