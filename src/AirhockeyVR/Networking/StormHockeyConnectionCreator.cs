/*
 * Factory plugged into the connection manager so that each connection it builds is a
 * StormHockeyConnection. Each one carries the given id, status, address and owning client, plus a
 * fresh GUID string per call.
 */
using System;
using Ru.Mirefen.SocketMessagingV2;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public class StormHockeyConnectionCreator : ConnectionCreator
    {
        public override Connection CreateConnection(int connectionId, Connection.ConnectionStatus status, string address, BaseClient client)
        {
            return new StormHockeyConnection()
            {
                ConnectionId = connectionId,
                Guid = Guid.NewGuid().ToString(),
                Status = status,
                Address = address,
                Client = client
            };
        }
    }
}
