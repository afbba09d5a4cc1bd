/*
 * Concrete receiver that passes the buffer size and the connect, disconnect, data and broadcast
 * callbacks straight through to BaseMessageReceiver.
 */
using System;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class MessageReceiver : BaseMessageReceiver
    {
        public MessageReceiver(int bufferSize, Action<BaseMessageReceiver.EventInfo> onConnectedEventCallback, Action<BaseMessageReceiver.EventInfo> onDisconnectEventCallback, Action<BaseMessageReceiver.EventInfo, byte[], int> onDataEventCallback, Action<string, string> onReceivedBroadcastCallback) : base(bufferSize, onConnectedEventCallback, onDisconnectEventCallback, onDataEventCallback, onReceivedBroadcastCallback)
        {
        }
    }
}
