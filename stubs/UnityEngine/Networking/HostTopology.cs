// Stand-in for the engine's HostTopology: a host's channels and how many connections it takes.
namespace UnityEngine.Networking
{
    public class HostTopology
    {
        public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections)
        {
            Config = defaultConfig;
            MaxConnections = maxDefaultConnections;
        }

        internal ConnectionConfig Config { get; private set; }

        internal int MaxConnections { get; private set; }
    }
}
