/*
 * Default factory for connections; subclasses override CreateConnection to return derived types.
 */
using System;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class ConnectionCreator
    {
        public virtual Connection CreateConnection(int connectionId, Connection.ConnectionStatus status, string address, BaseClient client)
        {
            // Each connection gets a fresh Guid. Setting Status here reaches only the default
            // empty handler, since nothing has subscribed yet, and WaitingForConnect raises
            // nothing at all.
            return new Connection
            {
                ConnectionId = connectionId,
                Guid = System.Guid.NewGuid().ToString(),
                Status = status,
                Address = address,
                Client = client
            };
        }
    }
}
