/*
 * Runs one networked match between this device and a single peer. It starts the match as owner or
 * guest, keeps the score and washer ownership in a state object shared with the synchronizer, and
 * decides when the match ends. Local goals and washer handoffs write into that shared state and
 * send it, while state arriving from the peer fires the same per-field change events. So both
 * sides run the same score handling and end the match on their own. A match moves from Menu to
 * GameStarting, to Game once the intro tween finishes, then to GameEnding and back to Menu, with
 * Pause as a side state.
 */
using DG.Tweening;
using Ru.Mirefen.AirhockeyVR.Analitics;
using Ru.Mirefen.AirhockeyVR.Game;
using Ru.Mirefen.AirhockeyVR.IAP;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.SocketMessagingV2;
using UnityEngine;
using UnityEngine.Events;

namespace Ru.Mirefen.AirhockeyVR.Networking.GameController {
    // Class describes specific network game logic and communication between network and game modules
    public class NetworkGameController : NetworkGameControllerUtilitarianLayer {
        /// <summary>
        /// Assigned by the behaviour right after construction; Start and StopGame both call it, so
        /// it must be set before either runs.
        /// </summary>
        public NetworkMotionController MotionController;
        private PlayBeginsTweener playeBeginsTweener;
        private NetworkGameControllerBehaviour behaviour;

        /// <summary>
        /// The synchronizer's per-field callbacks are wired once here. Each Start later creates a
        /// fresh state object inside the synchronizer, and its changes still flow into these
        /// handlers.
        /// </summary>
        public NetworkGameController(NetworkGameControllerBehaviour behaviour) {
            this.behaviour = behaviour;
            CurrentStatus = GameStatus.Menu;

            playeBeginsTweener = PlayBeginsTweener.CreateTweener();
            playeBeginsTweener.OnTweenEnd.AddListener(OnPlayBeginsTweenEnd);
            GameStateSynchronizer = new NetworkGameStateSynchronizer();
            GameStateSynchronizer.OnGuestCountChangedCallback += OnGuestCountChanged;
            GameStateSynchronizer.OnOwnerCountChangedCallback += OnOwnerCountChanged;
            GameStateSynchronizer.OnWasherOwnerChangedCallback += OnWasherOwnerChanged;
        }

        public StormHockeyConnection ConnectedWith {
            get; private set;
        }

        /// <summary>
        /// The owner does not push its state on start; only the guest does, in StartAsGuest.
        /// </summary>
        public void StartAsOwner(StormHockeyConnection gameWith) {
            Debug.Log("Start as Owner");
            Start(gameWith, PlayerType.Owner);
            GameWatcher.Instance.StartGame();
        }

        public void StartAsGuest(StormHockeyConnection gameWith) {
            Debug.Log("Start as Guest");
            Start(gameWith, PlayerType.Guest);
            // Sends the guest's freshly zeroed state to the peer right after Start has created it.
            GameStateSynchronizer.SyncState();
            GameWatcher.Instance.StartGame();
        }

        /// <summary>
        /// Order matters here. Stop closes the connection and the motion handlers are released
        /// first. The finish event then reports Guest as the winner, which maps to Player1 on a
        /// guest and Player2 on an owner. The counts are still readable for the result, because the
        /// synchronizer keeps its state object after Stop.
        /// </summary>
        public void StopGame() {
            GameStateSynchronizer.Stop();
            MotionController.StopGame();
            OnGameFinishCallback(PlayerType.Guest);
            SendGameResult();
            CurrentStatus = GameStatus.Menu;
        }

        public void PauseGame() {
            OnGamePauseCallback();
            CurrentStatus = GameStatus.Pause;
        }

        public void ResumeGame() {
            OnGameResumeCallback();
            CurrentStatus = GameStatus.Game;
        }

        public void SetMeAsWasherOwner() {
            GameStateSynchronizer.GameState.WasherOwner.Value = CurrentPlayerType;
            GameStateSynchronizer.SyncState();
        }

        public void SetRivalAsWasherOwner() {
            GameStateSynchronizer.GameState.WasherOwner.Value = GetOppositePlayerType();
            GameStateSynchronizer.SyncState();
        }

        public void GoalToMe() { IncRivalCount(); }

        public void GoalToRival() { IncMyCount(); }

        public void OnApplicationQuit() {
            // Close is skipped when no match has bound a connection yet or the connection is no
            // longer connected.
            if (ConnectedWith != null && ConnectedWith.Status == Connection.ConnectionStatus.Connected) {
                ConnectedWith.Close();
            }
        }

        private void SendGameResult() { GameWatcher.Instance.SendGameResult(MyCount(), RivalCount()); }

        /// <summary>
        /// The synchronizer must start before OnCounterChanged runs, because it creates the state
        /// object that MyCount and RivalCount read, so the shown counters start at 0:0. The status
        /// stays GameStarting until the intro tween ends.
        /// </summary>
        private void Start(StormHockeyConnection gameWith, PlayerType currentPlayerType) {
            Debug.Log("Network Game Start");
            ConnectedWith = gameWith;
            ConnectedWith.OnStatusChanged += OnConnectedWithStatusChanged;
            CurrentPlayerType = currentPlayerType;
            // Rebinds the two player records to this match's roles, since the base constructor
            // binds them as if this side were the owner.
            ResetPlayersData();
            GameStateSynchronizer.Start(gameWith);
            MotionController.StartGame(gameWith);
            OnPreGameStartCallback();
            playeBeginsTweener.Show();
            CurrentStatus = GameStatus.GameStarting;
            OnCounterChanged(MyCount(), RivalCount());
            FreeGameInfo.IncrementMultiplayerGamesCount();
        }

        /// <summary>
        /// On disconnect the handler unsubscribes itself. The match is ended, with this side named
        /// as the winner, only if it was starting or running. A disconnect during Menu, Pause or
        /// GameEnding just detaches.
        /// </summary>
        private void OnConnectedWithStatusChanged(Connection connection) {
            if (connection.Status == Connection.ConnectionStatus.Disconnected) {
                ConnectedWith.OnStatusChanged -= OnConnectedWithStatusChanged;
                if (CurrentStatus == GameStatus.Game || CurrentStatus == GameStatus.GameStarting) {
                    DoGameEnding("disconnect_with_player", CurrentPlayerType);
                    SendGameResult();
                }
            }
        }

        private void OnWasherOwnerChanged(PlayerType playerType) {
        }

        /// <summary>
        /// A change to the owner's counter means the owner scored. On the owner that is its own
        /// goal into the rival's net; on the guest it is a goal against it. This runs for local
        /// increments and for state received from the peer alike.
        /// </summary>
        private void OnOwnerCountChanged(byte newOwnerCount) {
            HandleCountChanged(true);
            if (CurrentPlayerType == PlayerType.Owner) {
                OnGoalToRival();
            } else {
                OnGoalToMe();
            }
        }

        private void OnGuestCountChanged(byte newGuestCount) {
            HandleCountChanged(false);
            if (CurrentPlayerType == PlayerType.Owner) {
                OnGoalToMe();
            } else {
                OnGoalToRival();
            }
        }

        /// <summary>
        /// Example with ScoreLimit 11: when this side's counter turns from 10 to 11,
        /// CheckIfHasWinner returns this side's record and the win key is shown. The peer receives
        /// the same state, sees its rival count reach 11 and shows the lose key.
        /// </summary>
        private void HandleCountChanged(bool ownerGoaled) {
            var myCount = MyCount();
            var rivalCount = RivalCount();
            OnCounterChanged(myCount, rivalCount);

            if (CheckIfHasWinner(myCount, rivalCount, out var goaledPlayerData)) {
                DoGameEnding(goaledPlayerData.Player == CurrentPlayerType ? "you_are_win" : "you_are_lose", goaledPlayerData.Player);
                SendGameResult();
            }
        }

        /// <summary>
        /// The ending is deferred. The message stays visible for 3 seconds of real time through the
        /// behaviour's coroutine; then the status returns to Menu, the message hides, the
        /// connection closes and the menu event fires.
        /// </summary>
        private void DoGameEnding(string messageLocalizedKey, PlayerType winner) {
            CurrentStatus = GameStatus.GameEnding;
            MessagesController.Instance.Visibility = true;
            MessagesController.Instance.LocalizedKey = messageLocalizedKey;

            OnGameFinishCallback(winner);
            behaviour.DoAction(() => {
                CurrentStatus = GameStatus.Menu;
                MessagesController.Instance.Visibility = false;
                ConnectedWith.Close();
                OnMenuOpenCallback();
            }, 3f);
        }

        /// <summary>
        /// Compares each counter for equality with the limit, so a win is found only on the update
        /// that makes a counter exactly ScoreLimit. This side's counter is checked first.
        /// </summary>
        private bool CheckIfHasWinner(int myCount, int rivalCount, out MultiPlayerData winner) {
            if (myCount == ScoreLimit) {
                winner = myPlayerData;
                return true;
            }

            if (rivalCount == ScoreLimit) {
                winner = rivalPlayerData;
                return true;
            }

            winner = null;
            return false;
        }

        /// <summary>
        /// Fired by the intro tween shown in Start; only here does the status become Game.
        /// </summary>
        private void OnPlayBeginsTweenEnd() {
            CurrentStatus = GameStatus.Game;
            OnGameStartCallback();
        }
    }
}
