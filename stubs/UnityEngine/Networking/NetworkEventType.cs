// Stand-in for the engine's NetworkEventType: what NetworkTransport.Receive found.
namespace UnityEngine.Networking
{
    public enum NetworkEventType
    {
        DataEvent,
        ConnectEvent,
        DisconnectEvent,
        Nothing,
        BroadcastEvent
    }
}
