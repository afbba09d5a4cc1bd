/*
 * Holds this device's single game request in the lobby: the connection it asks to play with. Request
 * sends GameRequest on that connection, at once when it is connected or, for a connection still
 * being opened, from OnConnected when it comes up. Cancel sends CancelGameRequest and forgets the
 * request; Reset only forgets it (the game started or the connection is gone).
 */
using Ru.Mirefen.SocketMessagingV2;

namespace Ru.Mirefen.AirhockeyVR.Networking.Lobby
{
    public class LobbyRequestController
    {
        public StormHockeyConnection RequestingConnection { get; private set; }

        public bool InRequesting
        {
            get { return RequestingConnection != null; }
        }

        public void Request(StormHockeyConnection connection)
        {
            RequestingConnection = connection;

            if (connection.Status == Connection.ConnectionStatus.Connected)
            {
                connection.SendLobbyMessage(LobbyMessage.GameRequest);
            }
        }

        public void OnConnected(StormHockeyConnection connection)
        {
            if (connection == RequestingConnection)
            {
                connection.SendLobbyMessage(LobbyMessage.GameRequest);
            }
        }

        public void Cancel()
        {
            if (!InRequesting)
            {
                return;
            }

            if (RequestingConnection.Status == Connection.ConnectionStatus.Connected)
            {
                RequestingConnection.SendLobbyMessage(LobbyMessage.CancelGameRequest);
            }

            Reset();
        }

        public void Reset()
        {
            RequestingConnection = null;
        }
    }
}
