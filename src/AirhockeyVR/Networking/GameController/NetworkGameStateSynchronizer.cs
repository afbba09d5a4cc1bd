/*
 * Binds one connection to one game-state object for a match. Start subscribes to incoming state
 * and creates a fresh zeroed state whose field changes are re-raised as callbacks. SyncState sends
 * the current state, and Stop unsubscribes and closes the connection. Received states are merged
 * field by field, so local and remote changes raise the same callbacks.
 */
using System;
using Ru.Mirefen.SocketMessagingV2;

namespace Ru.Mirefen.AirhockeyVR.Networking.GameController {
    // CLass, describing process of synchronization of game progress between network players
    public class NetworkGameStateSynchronizer {
        public Action<PlayerType> OnWasherOwnerChangedCallback = delegate { };
        public Action<byte> OnOwnerCountChangedCallback = delegate { };
        public Action<byte> OnGuestCountChangedCallback = delegate { };
        public Action<bool> OnHardOwnChangedCallBack = delegate { };

        public NetworkGameState GameState { get; private set; }
        public StormHockeyConnection Connection { get; private set; }
        public bool IsStarted { get; private set; }

        /// <summary>
        /// Needs a bound connection, so it works only between Start and Stop.
        /// </summary>
        public void SyncState() { Connection.SendNetworkGameState(GameState); }

        /// <summary>
        /// Incoming states are ignored until IsStarted is set at the end, after the new state
        /// object exists.
        /// </summary>
        public void Start(StormHockeyConnection connection) {
            Connection = connection;
            SubscribeToConnection();
            CreateNewGameState();
            IsStarted = true;
        }

        /// <summary>
        /// The state object is kept after Stop, so the scores stay readable; only the connection is
        /// dropped.
        /// </summary>
        public void Stop() {
            ReleaseConnection();
            IsStarted = false;
        }

        private void CreateNewGameState() {
            GameState = new NetworkGameState();
            GameState.GuestCount.OnPropertyChanged += OnGuestCountChanged;
            GameState.OwnerCount.OnPropertyChanged += OnOwnerCountChanged;
            GameState.WasherOwner.OnPropertyChanged += OnWasherOwnerChanged;
        }

        private void SubscribeToConnection() { Connection.OnReceiveNetworkGameState += OnReceiveNetworkGameState; }

        private void ReleaseConnection() {
            Connection.OnReceiveNetworkGameState -= OnReceiveNetworkGameState;
            Connection.Close();
            Connection = null;
        }

        /// <summary>
        /// Applies a received state only while started, and only from the connection bound in
        /// Start.
        /// </summary>
        private void OnReceiveNetworkGameState(NetworkGameState networkGameState, Connection connection) {
            if (IsStarted && Connection == connection) {
                GameState.Update(networkGameState);
            }
        }

        private void OnWasherOwnerChanged(PlayerType newWasherOwner) { OnWasherOwnerChangedCallback(newWasherOwner); }

        private void OnOwnerCountChanged(byte newOwnerCount) { OnOwnerCountChangedCallback(newOwnerCount); }

        private void OnGuestCountChanged(byte newGuestCount) { OnGuestCountChangedCallback(newGuestCount); }

        private void OnHardOwnChanged(bool newHandOwnChanged) { OnHardOwnChangedCallBack(newHandOwnChanged); }
    }
}
