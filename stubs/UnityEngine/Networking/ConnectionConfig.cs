// Stand-in for the engine's ConnectionConfig and QosType: the channels a host's connections carry.
// Channel ids are given in the order the channels are added, from 0. Every channel of the stand-in
// delivers each datagram once and in order, as loopback does, whatever its quality of service.
namespace UnityEngine.Networking
{
    public enum QosType
    {
        Unreliable,
        Reliable,
        ReliableSequenced,
        StateUpdate,
        ReliableStateUpdate
    }

    public class ConnectionConfig
    {
        internal int ChannelCount { get; private set; }

        public byte AddChannel(QosType value)
        {
            return (byte)ChannelCount++;
        }
    }
}
