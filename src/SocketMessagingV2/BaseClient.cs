/*
 * Connects transport events to connection tracking. The constructor first lets the base open the
 * server socket, then builds a ConnectionManager, relays its new-connection notice outward through
 * OnReceiveConnectionCallback, and creates a receiver wired to four callbacks. Update must be
 * called regularly to pump that receiver. Connect, disconnect and data events are handed to the
 * ConnectionManager. BaseClientBehaviour owns one client as a component, creating it in Awake and
 * pumping it from its own Update and removing its host in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class BaseClient : BaseClientInitLayer
    {
        private int bufferSize;

        private MessageReceiver messageReceiver;

        /// <summary>
        /// Starts as a no-op so Invoke works with no subscriber.
        /// </summary>
        public Action<Connection> OnReceiveConnectionCallback = connection => { };

        public BaseClient(int bufferSize, int maxConnections, int serverPort, ConnectionCreator connectionCreator = null) : base(maxConnections, serverPort)
        {
            this.bufferSize = bufferSize;

            ConnectionManager = new ConnectionManager(this, connectionCreator);
            ConnectionManager.OnReceiveConnection += OnReceiveConnection;

            messageReceiver = new MessageReceiver(
                bufferSize,
                OnConnectedEventCallback,
                OnDisconnectEventCallback,
                OnDataEventCallback,
                OnReceivedBroadcastCallback);
        }

        public ConnectionManager ConnectionManager { get; private set; }

        public void Update()
        {
            messageReceiver.Update();
        }

        protected virtual void OnDataEventCallback(BaseMessageReceiver.EventInfo eventInfo, byte[] data, int size)
        {
            ConnectionManager.OnDataEventCallback(eventInfo, data, size);
        }

        protected virtual void OnDisconnectEventCallback(BaseMessageReceiver.EventInfo eventInfo)
        {
            Debug.Log("OnDisconnectEventCallback " + eventInfo);
            ConnectionManager.OnDisconnectEventCallback(eventInfo);
        }

        protected virtual void OnConnectedEventCallback(BaseMessageReceiver.EventInfo eventInfo)
        {
            Debug.Log("OnConnectedEventCallback " + eventInfo);
            ConnectionManager.OnConnectedEventCallback(eventInfo);
        }

        /// <summary>
        /// Broadcasts are ignored here; subclasses override this to act on the sender address and
        /// the message text.
        /// </summary>
        protected virtual void OnReceivedBroadcastCallback(string address, string message)
        {
        }

        void OnReceiveConnection(Connection connection)
        {
            OnReceiveConnectionCallback.Invoke(connection);
        }
    }

    public class BaseClientBehaviour : MonoBehaviour
    {
        public BaseClient Client { get; protected set; }

        public int BufferSize = 32;
        public int MaxConnections = 10;
        public int ServerPort = 7777;

        protected virtual void Awake()
        {
            CreateClient();
        }

        protected virtual void CreateClient()
        {
            // A null creator from GetConnectionCreator is passed on unchanged to the
            // ConnectionManager.
            Client = new BaseClient(BufferSize, MaxConnections, ServerPort, GetConnectionCreator());
        }

        protected virtual ConnectionCreator GetConnectionCreator()
        {
            return null;
        }

        protected virtual void Update()
        {
            Client.Update();
        }

        protected virtual void OnDestroy()
        {
            NetworkTransport.RemoveHost(Client.ServerSocket);
        }
    }
}
