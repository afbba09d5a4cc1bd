/*
 * Plain record of a discovered peer: its address, the time it was last seen and the broadcast data
 * it sent.
 */
namespace Ru.Mirefen.SocketMessagingV2
{
    public class RemoteCandidate
    {
        public string Address;
        public float LastUpdateTime;
        public BroadcastData BroadcastData;
    }
}
