/*
 * Opens two transport hosts on start: a listening one on OwnerPort and an outgoing one, both
 * sharing one topology of at most two connections. Start runs in a fixed order: sockets reset to
 * -1, subclass callbacks, then network setup, and only after that the initialized flag and event.
 * Subclasses shape traffic by overriding AddChannels, which runs while the connection config is
 * built. OnDestroy removes both hosts again, freeing OwnerPort.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessaging
{
    public class BaseClient : MonoBehaviour
    {
        private const int MaxConnections = 2;

        public int OwnerPort = 7777;
        public int TargetPort = 7777;

        public int ServerSocket { get; private set; }
        public int ClientSocket { get; private set; }

        public bool IsHostClientInitialized { get; private set; }

        [HideInInspector]
        public UnityEngine.Events.UnityEvent OnHostClientInitialized = new UnityEngine.Events.UnityEvent();

        public void ReinitNetwork()
        {
            // Shutdown closes every transport host in the process, so both sockets are rebuilt
            // with new IDs.
            NetworkTransport.Shutdown();
            InitNetwork();
        }

        protected virtual void Start()
        {
            InitData();

            InitCallbacks();

            InitNetwork();

            IsHostClientInitialized = true;
            OnHostClientInitialized.Invoke();
        }

        protected virtual void OnDestroy()
        {
            if (IsHostClientInitialized)
            {
                NetworkTransport.RemoveHost(ServerSocket);
                NetworkTransport.RemoveHost(ClientSocket);
            }
        }

        protected virtual void InitCallbacks()
        {
        }

        protected virtual void AddChannels(ref ConnectionConfig cc)
        {
        }

        void InitNetwork()
        {
            var ht = new HostTopology(CreateConnectionConfig(), MaxConnections);

            NetworkTransport.Init(CreateGlobalConfig());
            InitSockets(ht);
        }

        GlobalConfig CreateGlobalConfig()
        {
            return new GlobalConfig
            {
                ReactorModel = ReactorModel.FixRateReactor,
                ThreadAwakeTimeout = 10
            };
        }

        void InitSockets(HostTopology ht)
        {
            ServerSocket = NetworkTransport.AddHost(ht, OwnerPort);
            // No port is given, so the transport picks one for outgoing connections.
            ClientSocket = NetworkTransport.AddHost(ht);
        }

        ConnectionConfig CreateConnectionConfig()
        {
            var cc = new ConnectionConfig();
            AddChannels(ref cc);
            return cc;
        }

        void InitData()
        {
            ServerSocket = -1;
            ClientSocket = -1;
        }
    }
}
