/*
 * Storage behind ConnectionManager. Connections are keyed by address in a dictionary, and a list
 * copy of the dictionary's values, rebuilt after every add or remove, serves lookups by connection
 * id.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class ConnectionManagerDataLayer
    {
        private Dictionary<string, Connection> connections = new Dictionary<string, Connection>();
        private List<Connection> cashedConnections = new List<Connection>();

        protected void AddConnection(string address, Connection connection)
        {
            // Dictionary.Add throws ArgumentException if a connection is already stored under this
            // address.
            connections.Add(address, connection);
            RevalidateCachedConnections();
        }

        protected void RemoveConnection(Connection connection)
        {
            connections.Remove(connection.Address);
            RevalidateCachedConnections();
        }

        protected Connection FindValidConnection(string address)
        {
            if (connections.ContainsKey(address))
            {
                return connections[address];
            }

            return null;
        }

        protected Connection FindValidConnectionByEventInfo(BaseMessageReceiver.EventInfo eventInfo)
        {
            string address;

            // Falls back to the connection id only when no address can be extracted; an address
            // that is extracted but not stored returns null.
            bool isValidAddress = Tools.GetConnectionAddressByEventInfo(eventInfo, out address);
            if (isValidAddress)
            {
                return FindValidConnection(address);
            }

            return FindValidConnectionByConnectionId(eventInfo.ConnectionID);
        }

        protected Connection FindValidConnectionByConnectionId(int connectionId)
        {
            // Linear search that returns the first connection with this id, or null if none
            // matches.
            return cashedConnections.Find(x=>x.ConnectionId==connectionId);
        }

        private void RevalidateCachedConnections()
        {
            cashedConnections = connections.Values.ToList();
        }
    }
}
