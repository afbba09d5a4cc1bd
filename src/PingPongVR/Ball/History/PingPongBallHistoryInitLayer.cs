/*
 * Forms the base of the ball-history chain. Start caches the event queue and the game controllers,
 * then subscribes the virtual OnEvent to the queue for subclasses to override. The layer also
 * supplies the string keys used by the collision table and the ProcessResult type that carries
 * outcomes.
 */
using System;
using System.Linq;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.PingPongVR.Ball.EventQueue;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Ball.History
{
    public class PingPongBallHistoryInitLayer : MonoBehaviour
    {
        /// <summary>
        /// Events queue
        /// </summary>
        protected BallEventsQueue eventsQueue;

        /// <summary>
        /// Cached in Start from GameController.Instance. The history subclass reports local goals
        /// through it.
        /// </summary>
        protected GameController gameController;
        protected NetworkGameController networkGameController;
        /// <summary>
        /// Invoked by the history subclass when a fail is detected. NetworkPingPongBallSetupLayer
        /// also subscribes to and invokes these delegates directly.
        /// </summary>
        public Action OnBotReturnFail = () => { };
        public Action OnPlayerReturnFail = () => { };

        /// <summary>
        /// A separator follows every element, including the last. {PlayerServe, TableWire} with "-"
        /// gives "PlayerServe-TableWire-", and an empty array gives an empty string.
        /// </summary>
        protected static string FormatArgs(BallEvent[] args, string separator = "\t")
        {
            return args.Aggregate(string.Empty,
                (current, bounceObject) => current + (bounceObject + separator));
        }

        protected static string ArgsToString(BallEvent[] args)
        {
            return FormatArgs(args, "-");
        }

        protected virtual void Start()
        {
            // BallEventsQueue.Instance is set in that component's Awake, which Unity runs before
            // Start. This subscription relies on that order.
            eventsQueue = BallEventsQueue.Instance;
            gameController = GameController.Instance;
            networkGameController = NetworkGameControllerBehaviour.Instance.GameController;

            eventsQueue.OnEvent += OnEvent;
        }

        protected virtual void OnEvent(BallEventsQueue ballEventsQueue)
        {
        }

        /// <summary>
        /// The three static instances are shared by every lookup. FailedPlayer keeps its default
        /// value in NonFailed, so only IsFail matters there.
        /// </summary>
        public class ProcessResult
        {
            public static ProcessResult PlayerFailed = new ProcessResult
                {FailedPlayer = PlayerType.Player1, IsFail = true};

            public static ProcessResult BotFailed = new ProcessResult
                {FailedPlayer = PlayerType.Player2, IsFail = true};

            public static ProcessResult NonFailed = new ProcessResult {IsFail = false};

            public bool IsFail;
            public PlayerType FailedPlayer;
            public BallEvent[] Args;

            /// <summary>
            /// Mutates this instance and returns it rather than making a copy, so results handed
            /// out earlier see the new Args.
            /// </summary>
            public ProcessResult SetArgs(BallEvent[] args)
            {
                Args = args;
                return this;
            }
        }
    }
}
