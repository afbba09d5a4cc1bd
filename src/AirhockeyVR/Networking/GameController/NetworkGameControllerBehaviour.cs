/*
 * Scene component that owns the network game controller. It turns the controller's plain C#
 * callbacks into UnityEvents and counter text, plays goal sounds, and supplies the coroutine timer
 * the controller uses for delayed endings. Awake builds and wires the controller, so none of the
 * forwarding methods work before it. Local goals enter through OnGoal, which updates washer
 * ownership first and the score second.
 */
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.Networking.GameController {
    // Class describes work of network module in game scene
    public class NetworkGameControllerBehaviour : MonoBehaviour {
        public NetworkMotionController MotionController;
        public SoundController SoundController;

        [HideInInspector] public UnityEvent OnGameStart, OnPreGameStart, OnGamePause, OnGameResume, OnMenuOpen;
        [HideInInspector] public GameControllerDataLayer.OnGameFinishEvent OnGameFinish;
        [HideInInspector] public UnityEvent OnGameInterrupt;
        public Text MyCounter, RivalCounter;

        private static NetworkGameControllerBehaviour instance;

        /// <summary>
        /// Found once in the scene and cached; stays null if no such component exists.
        /// </summary>
        public static NetworkGameControllerBehaviour Instance {
            get {
                if (instance == null) {
                    instance = FindObjectOfType<NetworkGameControllerBehaviour>();
                }
                return instance;
            }
        }
        public NetworkGameController GameController { get; private set; }

        public void StartAsGuest(StormHockeyConnection gameWith) { GameController.StartAsGuest(gameWith); }

        public void StartAsOwner(StormHockeyConnection gameWith) { GameController.StartAsOwner(gameWith); }

        public void StopGame() { GameController.StopGame(); }

        /// <summary>
        /// Does nothing outside multiplayer or for any other player value. Player1 is this side, as
        /// in ConvertPlayerType. A goal into Player1 hands the washer to the rival and credits the
        /// rival; a goal into Player2 takes the washer and credits this side. Each of the two calls
        /// sends the state separately.
        /// </summary>
        public void OnGoal(Ru.Mirefen.AirhockeyVR.PlayerType player) {
            if (Settings.IsMultiPlayer) {
                if (player == Ru.Mirefen.AirhockeyVR.PlayerType.Player1) {
                    MotionController.GiveWasherControlToRival();
                    GameController.GoalToMe();
                } else if (player == Ru.Mirefen.AirhockeyVR.PlayerType.Player2) {
                    MotionController.SelectWasherControl();
                    GameController.GoalToRival();
                }
            }
        }

        public void DoAction(System.Action action, float inTime) { StartCoroutine(DoActionRoutine(action, inTime)); }

        /// <summary>
        /// WaitForSecondsRealtime ignores Time.timeScale, so the delay still elapses when time is
        /// scaled down. The coroutine stops if this component's object is disabled or destroyed.
        /// </summary>
        private IEnumerator DoActionRoutine(System.Action action, float inTime) {
            yield return new WaitForSecondsRealtime(inTime);
            action();
        }

        /// <summary>
        /// The motion controller reference must be assigned in the inspector, since it is copied
        /// into the controller here and later used by Start and StopGame.
        /// </summary>
        private void Awake() {
            GameController = new NetworkGameController(this) {
                MotionController = MotionController
            };
            GameController.OnPreGameStartCallback += OnPreGameStartCallback;
            GameController.OnGameStartCallback += OnGameStartCallback;
            GameController.OnGameFinishCallback += OnGameFinishCallback;
            GameController.OnCounterChanged += OnCounterChanged;
            GameController.OnMenuOpenCallback += OnMenuOpenCallback;
            GameController.OnGamePauseCallback += OnGamePauseCallback;
            GameController.OnGameResumeCallback += OnGameResumeCallback;
            // OnGoalToMe fires when the rival's counter rises; OnGoalToRival fires when this
            // side's counter rises.
            GameController.OnGoalToMe += () => SoundController.PlayOnNetworkBotGoal();
            GameController.OnGoalToRival += () => SoundController.PlayOnNetworkPlayerGoal();
        }

        private void OnGameResumeCallback() { OnGameResume.Invoke(); }

        private void OnGamePauseCallback() { OnGamePause.Invoke(); }

        private void OnMenuOpenCallback() { OnMenuOpen.Invoke(); }

        private void OnGameStartCallback() { OnGameStart.Invoke(); }

        private void OnCounterChanged(int myCount, int rivalCount) {
            MyCounter.text = myCount.ToString();
            RivalCounter.text = rivalCount.ToString();
        }

        /// <summary>
        /// Converts the network role into Player1 for this side and Player2 for the rival before
        /// raising the UnityEvent.
        /// </summary>
        private void OnGameFinishCallback(PlayerType playerType) {
            OnGameFinish.Invoke(GameController.ConvertPlayerType(playerType));
        }

        private void OnPreGameStartCallback() { OnPreGameStart.Invoke(); }

        private void OnApplicationQuit() { GameController.OnApplicationQuit(); }
    }
}
