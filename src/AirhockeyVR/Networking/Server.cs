/*
 * Holds the match state shared by two networked players and exchanges it through AirHockeyClient
 * and MessageHandler, which must sit on the same GameObject. GameState travels as five bytes. An
 * incoming state replaces the current one only when some field differs. Every applied change
 * raises OnGameStateSync, followed by OnGameStart whenever both players have started. Subclasses
 * such as RemoteServer change the state locally and call SyncCurrentGameState to send it.
 */
using UnityEngine;
using UnityEngine.Events;

using Ru.Mirefen.SocketMessaging.Test;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public class Server : MonoBehaviour
    {
        public enum Player : byte
        {
            Owner = 0,
            Guest = 1
        }

        public class GameState
        {
            public byte OwnerCount;
            public byte GuestCount;
            public Player WasherOwner;

            public bool IsOwnerStartedGame;
            public bool IsGuestStartedGame = false;

            /// <summary>
            /// Expects at least five bytes in the order written by Serialize; any nonzero flag byte
            /// reads as true.
            /// </summary>
            public static GameState Deserialize(byte[] source)
            {
                return new GameState
                {
                    OwnerCount = source[0],
                    GuestCount = source[1],
                    WasherOwner = (Player)source[2],

                    IsOwnerStartedGame = System.Convert.ToBoolean(source[3]),
                    IsGuestStartedGame = System.Convert.ToBoolean(source[4])
                };
            }

            /// <summary>
            /// Copies field by field into the existing destination object, so references to it held
            /// elsewhere see the new values.
            /// </summary>
            public static void Copy(GameState source, ref GameState destination)
            {
                destination.OwnerCount       = source.OwnerCount;
                destination.GuestCount       = source.GuestCount;
                destination.WasherOwner      = source.WasherOwner;

                destination.IsOwnerStartedGame = source.IsOwnerStartedGame;
                destination.IsGuestStartedGame = source.IsGuestStartedGame;
            }

            /// <summary>
            /// Returns true when any of the five fields differs, false when all match.
            /// </summary>
            public static bool HandleSyncGameState(GameState currentState, GameState newState)
            {
                bool isChanged = false;

                if (currentState.OwnerCount != newState.OwnerCount)
                    isChanged = true;

                if (currentState.GuestCount != newState.GuestCount)
                    isChanged = true;

                if (currentState.WasherOwner != newState.WasherOwner)
                    isChanged = true;

                if (currentState.IsOwnerStartedGame != newState.IsOwnerStartedGame)
                    isChanged = true;

                if (currentState.IsGuestStartedGame != newState.IsGuestStartedGame)
                    isChanged = true;

                return isChanged;
            }

            /// <summary>
            /// Byte layout: 0 owner count, 1 guest count, 2 washer owner (0 owner, 1 guest), 3 and
            /// 4 the started flags as 0 or 1. Each count fits in a single byte.
            /// </summary>
            public byte[] Serialize()
            {
                return new byte[] { OwnerCount             , GuestCount             , (byte)WasherOwner,
                                    System.Convert.ToByte(IsOwnerStartedGame),
                                    System.Convert.ToByte(IsGuestStartedGame) };
            }
        }

        protected AirHockeyClient client;
        protected MessageHandler messageHandler;

        public GameState CurrentGameState { get; protected set; }

        public UnityEvent OnGameStart = new UnityEvent();
        public MessageHandler.OnGameStateSyncEvent OnGameStateSync = new MessageHandler.OnGameStateSyncEvent();

        protected virtual void Start()
        {
            CurrentGameState = new GameState();

            client = GetComponent<AirHockeyClient>();
            messageHandler = GetComponent<MessageHandler>();
            messageHandler.OnGameStateSync.AddListener(OnGameStatesSync);
            messageHandler.OnCommand.AddListener(OnCommand);
        }

        protected virtual void OnCommand(byte command)
        {
        }

        protected virtual void OnGameStatesSync(GameState gameState)
        {
            bool isChanged = GameState.HandleSyncGameState(CurrentGameState, gameState);
            if (isChanged)
            {
                Debug.Log("Server stateChanged");
                // The received object replaces the current reference rather than being copied into
                // it.
                CurrentGameState = gameState;
                ProvokeOnGameStateSyncEvent();
            }
        }

        protected void ProvokeOnGameStateSyncEvent()
        {
            OnGameStateSync.Invoke(CurrentGameState);
            // Fires on every call while both flags are true, so repeated syncs after the start
            // raise OnGameStart again.
            if (CurrentGameState.IsGuestStartedGame && CurrentGameState.IsOwnerStartedGame)
                OnGameStart.Invoke();
        }

        protected void SyncCurrentGameState()
        {
            client.SyncGameState(CurrentGameState);
        }
    }
}
