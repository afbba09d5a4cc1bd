/*
 * Holds the score and role helpers under the network game controller: the callback fields it
 * raises, the score limit, this side's role, and lookups that turn "my" and "rival" into the owner
 * or guest counter of the synchronized state. Every counter read or write goes through
 * GetCounterByNetworkPlayerType, so each of them needs the synchronizer's state object to exist.
 */
using Ru.Mirefen.AirhockeyVR.Game;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using System;
using UnityEngine.Events;
using Object = System.Object;

namespace Ru.Mirefen.AirhockeyVR.Networking.GameController {
    // Class describing methods, wrapping game logic, close to utility methods
    public class NetworkGameControllerUtilitarianLayer {
        /// <summary>
        /// Each callback starts as an empty delegate, so it can be invoked without a null check
        /// even when nobody has subscribed.
        /// </summary>
        public Action OnGameStartCallback = delegate { };
        public Action OnPreGameStartCallback = delegate { };
        public Action OnGamePauseCallback = delegate { };
        public Action OnGameResumeCallback = delegate { };
        public Action OnMenuOpenCallback = delegate { };
        public Action OnGoalToMe = delegate { };
        public Action OnGoalToRival = delegate { };
        public Action<PlayerType> OnGameFinishCallback = delegate { };
        public Action OnGameInterruptCallback = delegate { };
        public Action<int, int> OnCounterChanged = delegate { };

        /// <summary>
        /// A match is won when a counter reaches exactly this value.
        /// </summary>
        public int ScoreLimit = 11;

        protected MultiPlayerData myPlayerData;
        protected MultiPlayerData rivalPlayerData;

        /// <summary>
        /// Default bindings for the two records; ResetPlayersData rebinds them once the role is
        /// known.
        /// </summary>
        public NetworkGameControllerUtilitarianLayer() {
            myPlayerData = new MultiPlayerData {Player = PlayerType.Owner};
            rivalPlayerData = new MultiPlayerData {Player = PlayerType.Guest};
        }

        public GameStatus CurrentStatus { get; protected set; }

        public PlayerType CurrentPlayerType { get; protected set; }

        public NetworkGameStateSynchronizer GameStateSynchronizer { get; protected set; }

        /// <summary>
        /// Throws if read before the synchronizer has created its state object.
        /// </summary>
        public bool IsAmWasherOwner => GameStateSynchronizer.GameState.WasherOwner.Value == CurrentPlayerType;

        /// <summary>
        /// Example: on the guest, Guest maps to Player1 and Owner to Player2; on the owner it is
        /// the reverse.
        /// </summary>
        public Ru.Mirefen.AirhockeyVR.PlayerType ConvertPlayerType(PlayerType playerType) {
            return CurrentPlayerType == playerType ? Ru.Mirefen.AirhockeyVR.PlayerType.Player1 : Ru.Mirefen.AirhockeyVR.PlayerType.Player2;
        }

        /// <summary>
        /// Each increment fires the counter's change event locally before the new state is sent to
        /// the peer.
        /// </summary>
        protected void IncRivalCount() {
            GetCounterByNetworkPlayerType(CurrentPlayerType, true).Value += 1;
            GameStateSynchronizer.SyncState();
        }

        protected void IncMyCount() {
            GetCounterByNetworkPlayerType(CurrentPlayerType).Value += 1;
            GameStateSynchronizer.SyncState();
        }

        protected int MyCount() { return GetCounterByNetworkPlayerType(CurrentPlayerType).Value; }

        protected int RivalCount() { return GetCounterByNetworkPlayerType(CurrentPlayerType, true).Value; }

        protected MultiPlayerData GetMPDataByWhoGoaled(bool ownerGoaled) {
            if (ownerGoaled) {
                return CurrentPlayerType == PlayerType.Owner ? myPlayerData : rivalPlayerData;
            }

            return CurrentPlayerType == PlayerType.Guest ? myPlayerData : rivalPlayerData;
        }

        /// <summary>
        /// Example: for a guest, getOpposite false returns GuestCount and true returns OwnerCount;
        /// an owner gets the reverse. Any role value other than Guest is treated as the owner.
        /// </summary>
        protected NetworkGameState.СhangeablePropery<byte> GetCounterByNetworkPlayerType(PlayerType playerType, bool getOpposite = false) {
            if (playerType == PlayerType.Guest) {
                return getOpposite
                           ? GameStateSynchronizer.GameState.OwnerCount
                           : GameStateSynchronizer.GameState.GuestCount;
            } else {
                return getOpposite
                           ? GameStateSynchronizer.GameState.GuestCount
                           : GameStateSynchronizer.GameState.OwnerCount;
            }
        }

        protected PlayerType GetOppositePlayerType() {
            return CurrentPlayerType == PlayerType.Guest ? PlayerType.Owner : PlayerType.Guest;
        }

        /// <summary>
        /// Must run after CurrentPlayerType is set for the match, so that CheckIfHasWinner returns
        /// records naming the right winner.
        /// </summary>
        protected void ResetPlayersData() {
            myPlayerData.Player = CurrentPlayerType;
            rivalPlayerData.Player = GetOppositePlayerType();
        }
    }
}
