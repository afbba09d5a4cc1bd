/*
 * The LAN lobby on top of the StormHockey client. OpenLobby broadcasts this device (its name, the
 * lobby start time and whether it looks for a random game); CloseLobby cancels the request and stops
 * the broadcast. RequestToGame connects to a candidate (or reuses the connection to its address) and
 * asks it to play through the LobbyRequestController; one request at a time. Lobby messages on every
 * connection opened by either side are handled here:
 * - GameRequest from the device this one requests: both have chosen each other, so this side
 *   answers Notify and starts the game; from any other device it raises OnGameRequested.
 * - Notify from the device this one requests: the other side has started, so this side starts too.
 * - CancelGameRequest raises OnGameRequestCanceled, as does a connection that goes down.
 * The side whose lobby opened first (the earlier ServerStartTime) starts as owner, the other as
 * guest, which also holds when both requests cross on the way. OnNetworkGameStarted follows.
 */
using System;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.SocketMessagingV2;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.Networking.Lobby
{
    public class NetworkLobbyBehaviour : MonoBehaviour
    {
        public StormHockeyClientBehaviour ClientBehaviour;

        public Action<StormHockeyConnection> OnGameRequested = connection => { };
        public Action<StormHockeyConnection> OnGameRequestCanceled = connection => { };
        public Action OnNetworkGameStarted = () => { };

        public LobbyRequestController LobbyRequestController { get; private set; }

        public bool InRequesting
        {
            get { return LobbyRequestController.InRequesting; }
        }

        private NetworkDiscoveryClient DiscoveryClient
        {
            get { return (NetworkDiscoveryClient) ClientBehaviour.Client; }
        }

        public void OpenLobby(bool isRandom)
        {
            DiscoveryClient.BroadcastData = new BroadcastData(isRandom);
            DiscoveryClient.StartNetworkDiscovery();
        }

        public void CloseLobby()
        {
            CancelRequest();
            DiscoveryClient.StopNetworkDiscovery();
        }

        public void RequestToGame(RemoteCandidate candidate)
        {
            Connection connection;
            bool newCreated;
            if (ClientBehaviour.GetConnection(candidate.Address, out connection, out newCreated))
            {
                StormHockeyConnection stormConnection = (StormHockeyConnection) connection;
                if (newCreated)
                {
                    Subscribe(stormConnection);
                }

                stormConnection.RemoteCandidate = candidate;
                LobbyRequestController.Request(stormConnection);
            }
        }

        public void CancelRequest()
        {
            LobbyRequestController.Cancel();
        }

        private void Awake()
        {
            LobbyRequestController = new LobbyRequestController();
            ClientBehaviour.OnReceiveConnection += OnReceiveConnection;
        }

        private void OnReceiveConnection(Connection connection)
        {
            Subscribe((StormHockeyConnection) connection);
        }

        private void Subscribe(StormHockeyConnection connection)
        {
            connection.OnReceiveLobbyMessage += OnReceiveLobbyMessage;
            connection.OnStatusChanged += OnConnectionStatusChanged;
        }

        private void OnConnectionStatusChanged(Connection connection)
        {
            StormHockeyConnection stormConnection = (StormHockeyConnection) connection;

            if (connection.Status == Connection.ConnectionStatus.Connected)
            {
                LobbyRequestController.OnConnected(stormConnection);
            }
            else if (connection.Status == Connection.ConnectionStatus.Disconnected)
            {
                connection.OnStatusChanged -= OnConnectionStatusChanged;
                stormConnection.OnReceiveLobbyMessage -= OnReceiveLobbyMessage;

                if (stormConnection == LobbyRequestController.RequestingConnection)
                {
                    LobbyRequestController.Reset();
                }

                OnGameRequestCanceled(stormConnection);
            }
        }

        private void OnReceiveLobbyMessage(LobbyMessage message, Connection connection)
        {
            StormHockeyConnection stormConnection = (StormHockeyConnection) connection;
            bool isRequested = stormConnection == LobbyRequestController.RequestingConnection;

            switch (message)
            {
                case LobbyMessage.GameRequest:
                    if (isRequested)
                    {
                        stormConnection.SendLobbyMessage(LobbyMessage.Notify);
                        StartGame(stormConnection);
                    }
                    else
                    {
                        OnGameRequested(stormConnection);
                    }
                    break;
                case LobbyMessage.Notify:
                    if (isRequested)
                    {
                        StartGame(stormConnection);
                    }
                    break;
                case LobbyMessage.CancelGameRequest:
                    OnGameRequestCanceled(stormConnection);
                    break;
            }
        }

        private void StartGame(StormHockeyConnection connection)
        {
            LobbyRequestController.Reset();

            if (DiscoveryClient.BroadcastData.ServerStartTime < connection.RemoteCandidate.BroadcastData.ServerStartTime)
            {
                NetworkGameControllerBehaviour.Instance.StartAsOwner(connection);
            }
            else
            {
                NetworkGameControllerBehaviour.Instance.StartAsGuest(connection);
            }

            OnNetworkGameStarted();
        }
    }
}
