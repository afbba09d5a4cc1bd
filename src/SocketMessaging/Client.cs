/*
 * Tracks a connection to a server over the two sockets of its base. Connect and disconnect events
 * are matched against ClientSocket and ServerSocket to set separate flags, and the connection
 * counts as valid only when both are up. While IsWorking is set, losing the client-side link
 * starts a new connect attempt. StopConnection clears that flag first, so its own disconnect is
 * not followed by a reconnect.
 */
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessaging
{
    public class Client : BaseClient
    {
        [UnityEngine.SerializeField]
        private string serverAddress;

        public bool IsWorking { get; private set; }

        public bool IsOwner
        {
            get { return false; }
        }

        protected int ClientConnection { get; private set; }

        protected bool IsConnectionValid
        {
            get
            {
                return IsClientSocketConnected && IsServerSocketConnected;
            }
        }

        protected string ServerAddress
        {
            get
            {
                return serverAddress;
            }
        }

        protected bool IsClientSocketConnected { get; private set; }
        protected bool IsServerSocketConnected { get; private set; }

        public virtual void OnConnectEvent(MessageReceiver.EventInfo eventInfo)
        {
            if (eventInfo.HostID == ClientSocket)
            {
                IsClientSocketConnected = true;
                UnityEngine.Debug.Log("OnConnectEvent " + eventInfo);
            }

            if (eventInfo.HostID == ServerSocket)
            {
                IsServerSocketConnected = true;
            }
        }

        public virtual void OnDisconnectEvent(MessageReceiver.EventInfo eventInfo)
        {
            if (eventInfo.HostID == ClientSocket)
            {
                IsClientSocketConnected = false;

                // Reconnects at once on each client-side disconnect, as long as ConnectToServer
                // has been called and StopConnection has not.
                if (IsWorking) ConnectToServer();
            }

            if (eventInfo.HostID == ServerSocket)
            {
                IsServerSocketConnected = false;
            }
        }

        public void ConnectToServer()
        {
            // Before Start has opened the sockets, the call does nothing and IsWorking stays
            // unchanged.
            if (IsHostClientInitialized)
            {
                byte err;
                ClientConnection = NetworkTransport.Connect(ClientSocket, ServerAddress, TargetPort, 0, out err);
                IsWorking = true;
            }
        }

        public void StopConnection()
        {
            IsWorking = false;

            byte err;
            NetworkTransport.Disconnect(ClientSocket, ClientConnection, out err);
        }

        protected virtual void Awake()
        {
        }
    }
}
