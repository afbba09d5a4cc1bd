/*
 * Tracks a client's connections by address, opening outgoing ones on request and reacting to
 * transport events. An outgoing connection is stored as waiting until its connect event marks it
 * Connected. A connect from an unknown peer creates, stores and announces a new connection. A
 * disconnect marks the connection Disconnected and removes it. Data goes to the connection that
 * owns the event's connection id. Connections are built through the supplied ConnectionCreator, or
 * a default one when none is given.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class ConnectionManager : ConnectionManagerDataLayer
    {
        private ConnectionCreator connectionCreator;

        public ConnectionManager(BaseClient client, ConnectionCreator connectionCreator = null)
        {
            Client = client;
            this.connectionCreator = connectionCreator ?? new ConnectionCreator();
        }

        public BaseClient Client { get; private set; }

        public Action<Connection> OnReceiveConnection = connection => { };

        /// <summary>
        /// Returns the stored connection for the address when there is one, with newCreated false.
        /// Otherwise it tries to connect and, only on success, stores the new connection and sets
        /// newCreated true. A failed attempt returns false with a null connection.
        /// </summary>
        public bool GetConnection(string address, out Connection connection, out bool newCreated)
        {
            Connection cCash = FindValidConnection(address);
            if (cCash != null)
            {
                connection = cCash;
                newCreated = false;
                return true;
            }

            newCreated = false;
            bool isConnected = OpenConnection(address, out connection);

            if (isConnected)
            {
                newCreated = true;
                AddConnection(address, connection);
            }

            return isConnected;
        }

        public void OnDisconnectEventCallback(BaseMessageReceiver.EventInfo eventInfo)
        {
            // The connection is found by address when one can be read from the event, otherwise by
            // connection id; an unmatched event only logs a warning.
            Connection connection = FindValidConnectionByEventInfo(eventInfo);

            if (connection != null)
            {
                connection.Status = Connection.ConnectionStatus.Disconnected;
                RemoveConnection(connection);
            }
            else
            {
                Debug.LogWarning("What The Hell?");
            }
        }

        public void OnConnectedEventCallback(BaseMessageReceiver.EventInfo eventInfo)
        {
            Connection connection = FindValidConnectionByEventInfo(eventInfo);

            // A known connection here is one this side opened through GetConnection and is still
            // waiting for its connect event.
            if (connection != null)
            {
                connection.Status = Connection.ConnectionStatus.Connected;
            }
            else
            {
                // An unknown connection means a peer connected to us, so a Connected connection is
                // created, stored under the peer's address and announced through
                // OnReceiveConnection.
                string address;
                Tools.GetConnectionAddressByEventInfo(eventInfo, out address);

                connection = CreateConnection(eventInfo.ConnectionID, Connection.ConnectionStatus.Connected, address);
                AddConnection(address, connection);

                OnReceiveConnection(connection);
            }
        }

        public void OnDataEventCallback(BaseMessageReceiver.EventInfo eventInfo, byte[] data, int size)
        {
            // Data is matched by connection id only; packets from an id that is not stored are
            // dropped.
            Connection connection = FindValidConnectionByConnectionId(eventInfo.ConnectionID);

            if (connection!=null)
            {
                connection.OnDataEvent(eventInfo, data, size);
            }
        }

        private bool OpenConnection(string address, out Connection connection)
        {
            int connectionId;

            bool isSucc = AttemptConnect(address, out connectionId);
            if (isSucc)
            {
                connection = CreateConnection(connectionId, Connection.ConnectionStatus.WaitingForConnect, address);
                return true;
            }


            connection = null;
            return false;
        }

        private Connection CreateConnection(int connectionId, Connection.ConnectionStatus status, string address)
        {
            return connectionCreator.CreateConnection(connectionId, status, address, Client);
        }

        private bool AttemptConnect(string address, out int connectionId)
        {
            byte error;
            // The exception connection id argument is 0. Success is judged only by the error byte
            // being NetworkError.Ok, and the returned id becomes the connection's id.
            connectionId = NetworkTransport.Connect(Client.ServerSocket, address, Client.ServerPort, 0, out error);

            if (error == (byte) NetworkError.Ok)
            {
                return true;
            }

            return false;
        }
    }
}
