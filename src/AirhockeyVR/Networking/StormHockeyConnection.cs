/*
 * Per-peer connection for the air hockey game. Its Send methods serialize lobby and gameplay
 * commands, game state and Vector3 positions onto the matching StormHockeyClient channel for this
 * connection id. OnDataEvent routes incoming data by channel id to a handler that decodes it and
 * raises one of the public OnReceive delegates with this connection. Channel ids and the server
 * socket come from the owning client, so Client must be a StormHockeyClient before anything is
 * sent or received. The delegates default to empty lambdas, so raising one with no subscriber does
 * nothing.
 */
using System;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.AirhockeyVR.Networking.Lobby;
using Ru.Mirefen.SocketMessaging;
using Ru.Mirefen.SocketMessagingV2;
using UnityEngine;
using UnityEngine.Networking;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public class StormHockeyConnection : Connection
    {
        private StormHockeyClient stormHockeyClient;

        public RemoteCandidate RemoteCandidate { get; set; }

        /// <summary>
        /// Casts Client on first use and caches the result; if Client is any other type, the cast
        /// throws InvalidCastException.
        /// </summary>
        private StormHockeyClient StormClient
        {
            get { return (stormHockeyClient) ?? (stormHockeyClient = (StormHockeyClient) Client); }
        }

        public void SendPlayerPosition(Vector3 playerPosition)
        {
            SocketMessagingV2.Tools.SendVector3(playerPosition, StormClient.ServerSocket, ConnectionId, StormClient.PlayerPositionChannel);
        }

        public void SendWasherPosition(Vector3 washerPosition)
        {
            SocketMessagingV2.Tools.SendVector3(washerPosition, StormClient.ServerSocket, ConnectionId, StormClient.WasherPositionChannel);
        }

        public void SendWasherPositionAndVelocity(Vector3 position, Vector3 velocity)
        {
            // Position and velocity travel in one packet, in that order, so the receiver always
            // gets them as a matching pair.
            SocketMessagingV2.Tools.SendVector3Array(StormClient.ServerSocket, ConnectionId, StormClient.WasherPositionAndVelocityChannel, new[] {position, velocity});
        }

        public void SendNetworkGameState(NetworkGameState state)
        {
            SocketMessagingV2.Tools.SendNetworkGameState(state, StormClient.ServerSocket, ConnectionId, StormClient.NetworkGameStateSyncChannel);
        }

        /// <summary>
        /// The enum value goes out as a single byte. The NetworkTransport error byte is passed to
        /// errorCallback when one is given, and otherwise discarded.
        /// </summary>
        public void SendLobbyMessage(LobbyMessage message,Action<byte> errorCallback=null)
        {
            byte error;
            SocketMessagingV2.Tools.SendByteCommand((byte) message, StormClient.ServerSocket, ConnectionId, StormClient.LobbyMessageChannel, out error);

            if (errorCallback != null)
            {
                errorCallback(error);
            }
        }

        public void SendGamePlayMessage(GamePlayMessage message, Action<byte> errorCallback = null)
        {
            byte error;
            SocketMessagingV2.Tools.SendByteCommand((byte) message, StormClient.ServerSocket, ConnectionId, StormClient.GamePlayMessageChannel, out error);

            if (errorCallback != null)
            {
                errorCallback(error);
            }
        }

        public override void OnDataEvent(BaseMessageReceiver.EventInfo eventInfo, byte[] data, int size)
        {
            // The base handler runs before dispatch; data on a channel not listed below is handled
            // by the base alone.
            base.OnDataEvent(eventInfo, data, size);

            if (eventInfo.ChannelID == StormClient.LobbyMessageChannel)
            {
                HandleLobbyMessageChannel(eventInfo, data, size);
            }
            else if (eventInfo.ChannelID == StormClient.GamePlayMessageChannel)
            {
                HanleGamePlayMessageChannel(eventInfo, data, size);
            }
            else if (eventInfo.ChannelID == StormClient.NetworkGameStateSyncChannel)
            {
                HandleNetworkGameStateSync(eventInfo, data, size);
            }
            else if (eventInfo.ChannelID == StormClient.PlayerPositionChannel)
            {
                HandlePlayerPositionChannel(eventInfo, data, size);
            }
            else if (eventInfo.ChannelID == StormClient.WasherPositionChannel)
            {
                HandleWasherPositionChannel(eventInfo, data, size);
            }
            else if (eventInfo.ChannelID == StormClient.WasherPositionAndVelocityChannel)
            {
                HandleWasherPositionAndVelocityChannel(eventInfo, data, size);
            }
        }

        private void HandleLobbyMessageChannel(BaseMessageReceiver.EventInfo eventInfo, byte[] data, int size)
        {
            // The first byte is cast back to the enum, mirroring the one-byte payload
            // SendLobbyMessage writes.
            OnReceiveLobbyMessage((LobbyMessage) data[0],this);
        }

        private void HanleGamePlayMessageChannel(BaseMessageReceiver.EventInfo eventInfo, byte[] data, int size)
        {
            OnReceiveGamePlayMessage((GamePlayMessage) data[0],this);
        }

        private void HandleNetworkGameStateSync(BaseMessageReceiver.EventInfo eventInfo, byte[] data, int size)
        {
            OnReceiveNetworkGameState(NetworkGameState.Deserialize(data), this);
        }

        private void HandlePlayerPositionChannel(BaseMessageReceiver.EventInfo eventInfo, byte[] data, int size)
        {
            OnReceivePlayerPosition(ConvertTools.ByteArrayToVector3(data), this);
        }

        private void HandleWasherPositionChannel(BaseMessageReceiver.EventInfo eventInfo, byte[] data, int size)
        {
            // Twelve bytes is three 4-byte floats, the size of one Vector3; any other size is
            // dropped.
            if (size == 12)
                OnReceiveWasherPosition(ConvertTools.ByteArrayToVector3(data), this);
        }

        private void HandleWasherPositionAndVelocityChannel(BaseMessageReceiver.EventInfo eventInfo, byte[] data, int size)
        {
            // This uses integer division: a 24-byte packet (two Vector3s) gives 2 and is decoded,
            // while a 12-byte packet gives 1 and is dropped.
            if (size / 12 == 2)
            {
                Vector3[] washerData = ConvertTools.ByteArrayToVector3Array(data);
                OnReceiveWasherPositionAndVelocity(washerData[0], washerData[1], this);
            }
        }

        /// <summary>
        /// Subscribers receive the decoded value together with the connection it arrived on.
        /// </summary>
        public Action<LobbyMessage, Connection> OnReceiveLobbyMessage = (message, connection) => { };
        public Action<GamePlayMessage, Connection> OnReceiveGamePlayMessage = (message, connection) => { };
        

        public Action<NetworkGameState, Connection> OnReceiveNetworkGameState = (state, connection) => { };
        public Action<Vector3, Connection> OnReceivePlayerPosition = (vector3, connection) => { };
        public Action<Vector3, Connection> OnReceiveWasherPosition = (vector3, connection) => { };
        public Action<Vector3, Vector3, Connection> OnReceiveWasherPositionAndVelocity = (position, velocity, connection) => { };
    }
}
