// Stand-in for the engine's NetworkDiscovery component: only the received-broadcast callback that
// SubscriableNetworkDiscovery overrides. Nothing in the project starts this component (the game's
// discovery goes through NetworkTransport), so the callback is never raised here.
namespace UnityEngine.Networking
{
    public class NetworkDiscovery : MonoBehaviour
    {
        public virtual void OnReceivedBroadcast(string fromAddress, string data)
        {
        }
    }
}
