/*
 * Drives the player's racket through the game's lifecycle. On events from both the local and the
 * network game controller, it switches the PlayerMover on or off and moves the racket to its idle
 * or ready pose through RacketIdle. It also stops and restarts an in-flight serve through a
 * ServeInterruptChecker. PlayerServeMaker starts a serve at game start and after a failed bot
 * return, in both cases only in multiplayer.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Networking;
using Ru.Mirefen.PingPongVR.Ball;
using PlayerType = Ru.Mirefen.AirhockeyVR.PlayerType;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket
{
    [RequireComponent(typeof(PlayerMover))]
    public class RacketPlayerController : MonoBehaviour
    {
        private PlayerServeMaker playerServeMaker;
        private PlayerMover playerMover;
        private RacketIdle racketIdle;
        private NetworkMotionController motionController;
        private ServeInterruptChecker serveInterruptChecker;

        private void Start()
        {
            // The ball history's bot-return-failure event is routed to OnPlayerReturnFail.
            PingPongBall.Instance.History.OnBotReturnFail += OnPlayerReturnFail;

            playerServeMaker = GetComponent<PlayerServeMaker>();
            playerMover = GetComponent<PlayerMover>();
            racketIdle = GetComponent<RacketIdle>();
            motionController = NetworkMotionController.Instance;

            // The checker remembers whether a pause or menu cut a serve short, so OnGameResume can
            // start it again.
            serveInterruptChecker = new ServeInterruptChecker(playerServeMaker);

            // The same handlers go on both controllers, so local and networked games move the
            // racket the same way. The argument order is start, pre-start, pause, resume, finish,
            // interrupt, menu.
            GameControllerTool.SubscribeToGameController(OnGameStart, OnPreGameStart, OnGamePause, OnGameResume, OnGameFinish, OnGameInterrupt, OnMenuOpen);
            GameControllerTool.SubscribeToNetworkGameController(OnGameStart, OnPreGameStart, OnGamePause, OnGameResume, OnGameFinish, OnGameInterrupt, OnMenuOpen);
        }

        private void OnMenuOpen()
        {
            SetRacketMoving(false);
            serveInterruptChecker.TryInterruptServe();
        }

        /// <summary>
        /// Interrupt and finish also return the racket to its idle pose, while pause and menu only
        /// freeze it where it is.
        /// </summary>
        private void OnGameInterrupt()
        {
            SetRacketMoving(false);
            racketIdle.ToIdle();
            serveInterruptChecker.TryInterruptServe();
        }

        private void OnGameFinish(PlayerType arg0)
        {
            SetRacketMoving(false);
            racketIdle.ToIdle();
            serveInterruptChecker.TryInterruptServe();
        }

        /// <summary>
        /// A new serve starts only if the last interrupt call actually stopped one.
        /// </summary>
        private void OnGameResume()
        {
            SetRacketMoving(true);
            serveInterruptChecker.TryRemakeServe();
        }

        private void OnGamePause()
        {
            SetRacketMoving(false);
            serveInterruptChecker.TryInterruptServe();
        }

        /// <summary>
        /// This only moves the racket into its ready pose. Movement is switched on later by
        /// OnGameStart.
        /// </summary>
        private void OnPreGameStart()
        {
            racketIdle.MakeReady();
        }

        private void OnGameStart()
        {
            SetRacketMoving(true);

            // In single player nothing is served here. In multiplayer only the client for which
            // IsAmWasherOwner is true serves.
            if (!Settings.IsMultiPlayer)
            {

            }
            else if (motionController.IsAmWasherOwner)
            {
                playerServeMaker.MakeServe();
            }
        }

        private void OnPlayerReturnFail()
        {
            // A new serve happens only during active play in multiplayer. A failed return while
            // paused, finished or in a menu is ignored.
            if (GameControllerTool.CurrentStatus.Equals(AirhockeyVR.Game.GameStatus.Game) && Settings.IsMultiPlayer)
            {
                playerServeMaker.MakeServe();
            }
        }

        private void SetRacketMoving(bool moving)
        {
            playerMover.Activate = moving;
        }
    }
}
