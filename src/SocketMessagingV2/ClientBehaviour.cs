/*
 * Component that builds the discovery-based Client instead of the plain base one and lets callers
 * look up connections by address through its ConnectionManager.
 */
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class ClientBehaviour : BaseClientBehaviour
    {
        public bool GetConnection(string address, out Connection connection, out bool newCreated)
        {
            return Client.ConnectionManager.GetConnection(address, out connection, out newCreated);
        }

        protected override void CreateClient()
        {
            Client = new Client(BufferSize, MaxConnections, ServerPort, GetConnectionCreator());
        }
    }
}
