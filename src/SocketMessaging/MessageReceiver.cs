/*
 * Drains the network transport's event queue every frame and hands each event to an overridable
 * handler. Each loop pass receives one event into a fresh buffer, wraps its host, connection,
 * channel and error in an EventInfo, and dispatches by type. The loop ends only when the transport
 * reports nothing left. Subclasses react by overriding the three protected handlers, which do
 * nothing by default.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessaging
{
    public class MessageReceiver : MonoBehaviour
    {
        public int BufferSize = 32;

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

        protected virtual void OnConnectedEvent(EventInfo eventInfo)
        {
        }

        protected virtual void OnDataEvent(EventInfo eventInfo, byte[] data, int dataSize)
        {
        }

        protected virtual void OnDisconnectEvent(EventInfo eventInfo)
        {
        }

        void Start()
        {
        }

        void Update()
        {
            // The starting value is never read; Receive overwrites it before the first check.
            NetworkEventType e = NetworkEventType.DataEvent;

            do
            {
                int socket, con, chan, size;
                byte err;
                // A new buffer per event keeps data already handed to OnDataEvent from being
                // overwritten by the next receive.
                var recBuffer = new byte[BufferSize];

                e = NetworkTransport.Receive(out socket, out con, out chan, recBuffer, BufferSize, out size, out err);

                var eventInfo = new EventInfo
                {
                    HostID = socket,
                    ConnectionID = con,
                    ChannelID = chan,
                    Error = err
                };

                switch (e)
                {
                    case NetworkEventType.Nothing:
                        break;
                    case NetworkEventType.ConnectEvent:
                        OnConnectedEvent(eventInfo);
                        break;
                    case NetworkEventType.DataEvent:
                        // size gives the received byte count; bytes past it in the fresh buffer
                        // stay zero.
                        OnDataEvent(eventInfo, recBuffer, size);
                        break;
                    case NetworkEventType.DisconnectEvent:
                        OnDisconnectEvent(eventInfo);
                        break;
                }
            } while (e != NetworkEventType.Nothing);
        }
    }
}
