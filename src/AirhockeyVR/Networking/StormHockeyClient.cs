/*
 * Defines the channel layout for the air hockey networking. After the base client's channels, it
 * registers three reliable sequenced channels for lobby messages, gameplay messages and game state
 * sync. It then adds three state-update channels for player position, washer position and washer
 * position with velocity. Each channel id is exposed so connections can send on it and dispatch by
 * it.
 */
using Ru.Mirefen.SocketMessagingV2;
using UnityEngine;
using UnityEngine.Networking;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public class StormHockeyClient : SocketMessagingV2.Client
    {
        public StormHockeyClient(int bufferSize, int maxConnections, int serverPort, ConnectionCreator connectionCreator = null) : base(bufferSize, maxConnections, serverPort, connectionCreator)
        {
        }

        public int LobbyMessageChannel { get; private set; }
        public int GamePlayMessageChannel { get; private set; }
        public int NetworkGameStateSyncChannel { get; private set; }
        public int PlayerPositionChannel { get; private set; }
        public int WasherPositionChannel { get; private set; }
        public int WasherPositionAndVelocityChannel { get; private set; }

        /// <summary>
        /// AddChannel returns ids in the order channels are added, starting after whatever the base
        /// call registered. Reordering these lines changes every id, and both ends must build the
        /// same config for the ids to match.
        /// </summary>
        protected override void AddChannels(ref UnityEngine.Networking.ConnectionConfig cc)
        {
            base.AddChannels(ref cc);
            LobbyMessageChannel = cc.AddChannel(QosType.ReliableSequenced);
            GamePlayMessageChannel = cc.AddChannel(QosType.ReliableSequenced);
            NetworkGameStateSyncChannel = cc.AddChannel(QosType.ReliableSequenced);
            // StateUpdate keeps only the newest unreliable message, which suits streams where an
            // older position sample has no value once a newer one exists.
            PlayerPositionChannel = cc.AddChannel(QosType.StateUpdate);
            WasherPositionChannel = cc.AddChannel(QosType.StateUpdate);
            WasherPositionAndVelocityChannel = cc.AddChannel(QosType.StateUpdate);
        }
    }
}
