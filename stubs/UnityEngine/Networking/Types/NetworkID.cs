// Stand-in for the engine's NetworkID and NodeID: relay identifiers that GetConnectionInfo gives
// out; a LAN connection has none, so they are always Invalid.
namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong
    {
        Invalid = ulong.MaxValue
    }

    public enum NodeID : ushort
    {
        Invalid = 0
    }
}
