/*
 * Polls the network transport for every pending event and routes each one to a callback given at
 * construction. Update loops until Receive reports nothing, creating a new buffer of BufferSize
 * bytes per event and passing connect, disconnect and data events straight to their callbacks.
 * Broadcast events take an extra path that fetches the broadcast message and the sender's address
 * from the same host before calling the broadcast callback with both.
 */
using System;
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class BaseMessageReceiver
    {
        public int BufferSize { get; private set; }

        private Action<EventInfo>
            onConnectedEventCallback,
            onDisconnectEventCallback;

        private Action<EventInfo, byte[], int> onDataEventCallback;

        private Action<string, string> onReceivedBroadcastCallback;

        /// <summary>
        /// All four callbacks are invoked without null checks, so each must be supplied.
        /// </summary>
        public BaseMessageReceiver(int bufferSize,
                                   Action<EventInfo> onConnectedEventCallback,
                                   Action<EventInfo> onDisconnectEventCallback,
                                   Action<EventInfo, byte[], int> onDataEventCallback,
                                   Action<string, string> onReceivedBroadcastCallback
                                  )
        {
            BufferSize = bufferSize;

            this.onConnectedEventCallback = onConnectedEventCallback;
            this.onDisconnectEventCallback = onDisconnectEventCallback;
            this.onDataEventCallback = onDataEventCallback;
            this.onReceivedBroadcastCallback = onReceivedBroadcastCallback;
        }

        public virtual void Update()
        {
            // The initial value only satisfies definite assignment; Receive replaces it before the
            // loop condition is tested.
            NetworkEventType nextEventType = NetworkEventType.DataEvent;

            do
            {
                int socket, connection, channel, size;
                byte err;

                // A fresh buffer per event stops later receives from overwriting data that a
                // callback may still hold.
                var recBuffer = new byte[BufferSize];

                nextEventType = NetworkTransport.Receive(
                    out socket,
                    out connection,
                    out channel,
                    recBuffer, BufferSize, out size, out err);

                var eventInfo = new EventInfo
                {
                    HostID = socket,
                    ConnectionID = connection,
                    ChannelID = channel,
                    Error = err
                };

                switch (nextEventType)
                {
                    case NetworkEventType.Nothing:
                        break;
                    case NetworkEventType.ConnectEvent:
                        onConnectedEventCallback.Invoke(eventInfo);
                        break;
                    case NetworkEventType.DataEvent:
                        // size is the number of valid bytes; with BufferSize 32 and a 10-byte
                        // message, bytes 10 to 31 stay zero.
                        onDataEventCallback.Invoke(eventInfo, recBuffer, size);
                        break;
                    case NetworkEventType.DisconnectEvent:
                        onDisconnectEventCallback.Invoke(eventInfo);
                        break;
                    case NetworkEventType.BroadcastEvent:
                        HandleBroadcastEvent(eventInfo);
                        break;
                }
            } while (nextEventType != NetworkEventType.Nothing);
        }

        void HandleBroadcastEvent(EventInfo eventInfo)
        {
            var buffer = new byte[BufferSize];
            byte error;
            int receivedSize;
            // Copies the broadcast's payload on this host into a new buffer of BufferSize bytes, or
            // a larger one if it doesn't fit, then keeps only the bytes received.
            NetworkTransport.GetBroadcastConnectionMessage(eventInfo.HostID, buffer, BufferSize, out receivedSize, out error);
            while (error == (byte)NetworkError.MessageToLong)
            {
                buffer = new byte[buffer.Length * 2];
                NetworkTransport.GetBroadcastConnectionMessage(eventInfo.HostID, buffer, buffer.Length, out receivedSize, out error);
            }
            Array.Resize(ref buffer, receivedSize);

            string address;
            int port;
            // Gives the sender's address and port; only the address reaches the callback.
            NetworkTransport.GetBroadcastConnectionInfo(eventInfo.HostID, out address, out port, out error);

            onReceivedBroadcastCallback.Invoke(address, Tools.GetString(buffer));
        }

        /// <summary>
        /// Copy of one Receive call's out values; ToString shows Error as a NetworkError name for
        /// logging.
        /// </summary>
        public struct EventInfo
        {
            public int HostID;
            public int ConnectionID;
            public int ChannelID;
            public byte Error;

            public override string ToString()
            {
                return "HostId = " + HostID + " ConnectionID = " + ConnectionID + " ChannelID = " + ChannelID + " " + (NetworkError)Error;
            }
        }
    }
}
