/*
 * Represents one transport connection, with an identifier, an address and an owning client. Status
 * changes raise OnStatusChanged, and Close disconnects through the owner's server socket.
 */
using System;
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class Connection
    {
        public enum ConnectionStatus
        {
            WaitingForConnect,
            Connected,
            Disconnected,
            Error
        }

        public string Guid;
        public int ConnectionId;
        public string Address;
        public BaseClient Client;

        public Action<Connection> OnStatusChanged = connection => { };

        private ConnectionStatus currentStatus;

        public ConnectionStatus Status
        {
            get
            {
                return currentStatus;
            }
            set
            {
                // Fires only on a real change; setting Connected twice raises the event once.
                if (currentStatus != value)
                {
                    currentStatus = value;
                    OnStatusChanged.Invoke(this);
                }
            }
        }

        public void Close()
        {
            byte error;
            NetworkTransport.Disconnect(Client.ServerSocket, ConnectionId, out error);
        }

        /// <summary>
        /// Empty here; subclasses override it to handle data for this connection.
        /// </summary>
        public virtual void OnDataEvent(BaseMessageReceiver.EventInfo eventInfo, byte[] data, int size)
        {
        }
    }
}
