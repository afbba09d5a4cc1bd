/*
 * Sets up the transport and opens one host on ServerPort, all inside the constructor: socket reset
 * to -1, transport init with a fixed-rate reactor, host creation, then the initialized flag and
 * event. AddChannels is virtual and runs during that constructor, so an override executes before
 * any derived constructor body.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class BaseClientInitLayer
    {
        public int MaxConnections { get; private set; }
        public int ServerPort { get; private set; }

        public int ServerSocket { get; private set; }

        public bool IsHostClientInitialized { get; private set; }

        /// <summary>
        /// Invoked from the constructor, so only this empty default runs; code that subscribes
        /// later should read IsHostClientInitialized instead.
        /// </summary>
        public Action OnHostClientInitialized = () => { };

        public BaseClientInitLayer(int maxConnections, int serverPort)
        {
            MaxConnections = maxConnections;
            ServerPort = serverPort;

            InitData();

            InitNetwork();

            IsHostClientInitialized = true;
            OnHostClientInitialized.Invoke();
        }

        protected virtual void AddChannels(ref ConnectionConfig cc)
        {
            // The first channel added gets ID 0; overrides replace it unless they call the base.
            cc.AddChannel(QosType.Unreliable);
        }

        void InitData()
        {
            ServerSocket = -1;
        }

        void InitNetwork()
        {
            var ht = new HostTopology(CreateConnectionConfig(), MaxConnections);

            NetworkTransport.Init(CreateGlobalConfig());
            InitSockets(ht);
        }

        void InitSockets(HostTopology ht)
        {
            ServerSocket = NetworkTransport.AddHost(ht, ServerPort);
        }

        ConnectionConfig CreateConnectionConfig()
        {
            var cc = new ConnectionConfig();
            AddChannels(ref cc);
            return cc;
        }

        GlobalConfig CreateGlobalConfig()
        {
            return new GlobalConfig
            {
                ReactorModel = ReactorModel.FixRateReactor,
                ThreadAwakeTimeout = 10
            };
        }
    }
}
