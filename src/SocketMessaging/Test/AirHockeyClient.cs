/*
 * Test client for the older socket messaging layer. It adds four channels and sends raw Vector2
 * positions, one-byte commands and a serialized GameState over this client's connection. Each
 * sender returns without sending when IsConnectionValid is false. MessageHandler forwards connect
 * and disconnect events here, and those on the server socket are raised to the scene as rival
 * connect and disconnect UnityEvents.
 */
using static Ru.Mirefen.AirhockeyVR.Networking.Server;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Networking.Types;

namespace Ru.Mirefen.SocketMessaging.Test
{
    public class AirHockeyClient : Client
    {
        [HideInInspector]
        public UnityEvent OnConnectRival;
        [HideInInspector]
        public UnityEvent OnDisconnectRival;

        public byte Position2DChannel { get; private set; }
        public byte CommandChannel { get; private set; }
        public byte WasherChannel { get; private set; }
        public byte GameStateSyncChannel { get; private set; }


        public override void OnConnectEvent(MessageReceiver.EventInfo eventInfo)
        {
            base.OnConnectEvent(eventInfo);

            // Only events on the server socket, where a peer has connected to this host, count as
            // the rival joining; other events are left to the base.
            if (eventInfo.HostID == ServerSocket)
            {
                OnConnectRival.Invoke();
            }
        }

        public override void OnDisconnectEvent(MessageReceiver.EventInfo eventInfo)
        {
            base.OnDisconnectEvent(eventInfo);
            if (eventInfo.HostID == ServerSocket)
            {
                OnDisconnectRival.Invoke();
            }
        }

        public void SendPosition(Vector2 vector2)
        {
            if (!IsConnectionValid) return;

            byte error;
            byte[] data = ConvertTools.Vector2ToByteArray(vector2);
            NetworkTransport.Send(ClientSocket, ClientConnection, Position2DChannel, data, data.Length, out error);
        }

        public void SendWasherPosition(Vector2 vector2)
        {
            if (!IsConnectionValid) return;

            byte error;
            byte[] data = ConvertTools.Vector2ToByteArray(vector2);
            NetworkTransport.Send(ClientSocket, ClientConnection, WasherChannel, data, data.Length, out error);
        }

        public void SendWasherPositionAndVelocity(Vector2 position, Vector2 velocity)
        {
            if (!IsConnectionValid) return;

            byte error;
            // Builds a 16-byte buffer: two floats of position in bytes 0 to 7, then two floats of
            // velocity in bytes 8 to 15.
            byte[] data = new byte[2 * sizeof(float) * 2];
            byte[] tPos = ConvertTools.Vector2ToByteArray(position);
            byte[] tVel = ConvertTools.Vector2ToByteArray(velocity);
            System.Buffer.BlockCopy(tPos,0,data,0,2*sizeof(float));
            System.Buffer.BlockCopy(tVel, 0, data, 2 * sizeof(float), 2 * sizeof(float));
            // Shares WasherChannel with SendWasherPosition; MessageHandler tells the two apart by
            // payload size, 8 bytes versus 16.
            NetworkTransport.Send(ClientSocket, ClientConnection, WasherChannel, data, data.Length, out error);
        }

        public void SendByteCommand(byte command)
        {
            if (!IsConnectionValid) return;

            byte error;
            byte[] bytes = new byte[1];
            bytes[0] = command;
            NetworkTransport.Send(ClientSocket, ClientConnection, CommandChannel, bytes, 1, out error);
        }

        public void SyncGameState(GameState gameState)
        {
            if (!IsConnectionValid) return;

            byte error;
            byte[] bytes = gameState.Serialize();
            NetworkTransport.Send(ClientSocket, ClientConnection, GameStateSyncChannel, bytes, bytes.Length, out error);
            
        }

        /// <summary>
        /// Channel ids are stored as bytes and must be registered in this order on both ends so
        /// MessageHandler's channel comparisons line up.
        /// </summary>
        protected override void AddChannels(ref ConnectionConfig cc)
        {
            base.AddChannels(ref cc);
            Position2DChannel = cc.AddChannel(QosType.StateUpdate);
            // Commands use an unreliable channel, so a single command can be lost. The washer
            // channel is ReliableStateUpdate and game state sync is Reliable.
            CommandChannel = cc.AddChannel(QosType.Unreliable);
            WasherChannel = cc.AddChannel(QosType.ReliableStateUpdate);
            GameStateSyncChannel = cc.AddChannel(QosType.Reliable);
        }

    }
}
