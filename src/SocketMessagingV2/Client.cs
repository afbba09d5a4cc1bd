/*
 * Client built on NetworkDiscoveryClient, passing buffer size, connection limit, port and creator
 * straight through.
 */
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class Client : NetworkDiscoveryClient
    {
        public Client(int bufferSize, int maxConnections, int serverPort, ConnectionCreator connectionCreator = null) : base(bufferSize, maxConnections, serverPort, connectionCreator)
        {
        }
    }
}
