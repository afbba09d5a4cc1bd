/*
 * Base of the networked ball. Start wires the ball, the motion controller, the state synchronizer,
 * the message dispatcher and the tick source to virtual handlers that subclasses override. Local
 * serve start and stop notify the opponent and toggle amIServing, but only during a multiplayer
 * game. Opponent serve messages freeze and release the ball's physics. On the Owner side, the
 * opponent's serve release is also recorded as a BotServe event. A player return failure detected
 * by the history is sent to the opponent as a need-serve message, and an incoming need-serve fires
 * the history's bot-fail callback.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Game;
using Ru.Mirefen.AirhockeyVR.Networking;
using Ru.Mirefen.PingPongVR.Ball.EventQueue;
using Ru.Mirefen.PingPongVR.Network;
using UnityEngine;
using PlayerType = Ru.Mirefen.AirhockeyVR.Networking.PlayerType;

namespace Ru.Mirefen.PingPongVR.Ball
{
    public class NetworkPingPongBallSetupLayer : MonoBehaviour
    {
        protected NetworkMotionController motionController;
        /// <summary>
        /// Set while the opponent holds a serve and cleared on release. Only written in this layer.
        /// </summary>
        protected bool isOpponentServing;
        protected PingPongBall ball;
        /// <summary>
        /// Read by the subclass tick to decide whether to stream the ball position.
        /// </summary>
        protected bool amIServing;

        private NetworkGamePlayMessageDispatcher dispatcher;

        /// <summary>
        /// Я запускаю подачу.
        /// </summary>
        public void OnStartServe()
        {
            if (IsGameStarted())
            {
                // Control is requested only when this side doesn't already own the ball.
                if (!motionController.IsAmWasherOwner)
                    //Делаем выбор, что это я управляю мячиком
                    motionController.SelectWasherControl();

                //Отправляем сообщение, что я начал игру. 
                dispatcher.NotifyIStartServe();

                amIServing = true;
            }
        }

        /// <summary>
        /// Я отпустил подачу
        /// </summary>
        public void OnStopServe()
        {
            if (IsGameStarted())
            {
                //Отправляем сообщение, что я отпустил кнопку для подачи.
                dispatcher.NotifyIStopServe();

                // Cleared after the stop message, which ends the per-tick streaming in the
                // subclass.
                amIServing = false;
            }
        }
        
        /// <summary>
        /// Я отпустил подачу
        /// </summary>
        public void OnPreStopServe()
        {
        }

        protected virtual void Start()
        {
            ball = PingPongBall.Instance;

            // The history's player-fail callback is routed to OnBotReturnFail here, which sends
            // NotifyOpponentNeedServe to the other side.
            ball.History.OnPlayerReturnFail += OnBotReturnFail;

            //Получаем контроллер мячика
            motionController = NetworkMotionController.Instance;

            //Подписываемся на события изменения позиции шайбы у противника.
            motionController.OnReceiveWasherPosition += OnReceiveWasherPosition;
            motionController.OnReceiveWasherPositionAndVelocity += OnReceiveWasherPositionAndVelocity;

            // Owner changes from the state synchronizer reach the virtual handler. The subclass
            // keeps it empty.
            motionController.GameController.GameController.GameStateSynchronizer.OnWasherOwnerChangedCallback +=
                OnWasherOwnerChangedCallback;

            //Получаем диспетчер сообщений
            dispatcher = NetworkGamePlayMessageDispatcher.Instance;
            dispatcher.OnINeedServe += OnINeedServe;
            dispatcher.OnOpponentStartServe += OnOpponentStartServe;
            dispatcher.OnOpponentStopServe += OnOpponentStopServe;

            // Ticks from this source drive OnFixedUpdate, not Unity's own FixedUpdate.
            FiftyFPSFixedUpdate.Instance.OnTick += OnFixedUpdate;
        }

        protected virtual void OnOpponentStopServe()
        {
            Debug.Log("On Opponent Stop Serve message dispatched");

            //Противник больше не подает
            isOpponentServing = false;

            //Разрешаем двигаться шарику
            ball.IsKinematic = false;

            if (motionController.GameController.GameController.CurrentPlayerType == PlayerType.Owner)
            {
                // BotServe in the queue starts a new matching window, because Prefilter stops its
                // walk at serve events.
                BallEventsQueue.Instance.ProvokeEvent(BallEvent.BotServe);
            }
        }

        protected virtual void OnOpponentStartServe()
        {
            Debug.Log("On Opponent Start Serve message dispatched");

            //Противник подает.
            isOpponentServing = true;
            // While kinematic, physics doesn't move the ball; received positions place it instead.
            ball.IsKinematic = true;
        }

        protected virtual void OnINeedServe()
        {
            Debug.Log("On I need serve message dispatched");

            // Runs the same delegate the history fires when the bot fails, so a need-serve message
            // is handled like a local bot fail.
            ball.History.OnBotReturnFail.Invoke();
        }

        protected virtual void OnBotReturnFail()
        {
            dispatcher.NotifyOpponentNeedServe();
        }

        protected virtual void OnFixedUpdate(float time, float fixedDeltaTime)
        {
        }

        protected virtual void OnReceiveWasherPosition(Vector3 position)
        {
        }

        protected virtual void OnWasherOwnerChangedCallback(PlayerType playerType)
        {
        }

        protected virtual void OnReceiveWasherPositionAndVelocity(Vector3 position, Vector3 velocity)
        {
        }

        /// <summary>
        /// Both conditions must hold. In single-player, or outside GameStatus.Game, the serve
        /// methods and the subclass streaming do nothing.
        /// </summary>
        protected bool IsGameStarted()
        {
            return Settings.IsMultiPlayer &&
                   motionController.GameController.GameController.CurrentStatus == GameStatus.Game;
        }
    }
}
