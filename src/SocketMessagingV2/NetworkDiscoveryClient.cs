/*
 * Client that announces itself by local network broadcast. The constructor sets broadcast
 * credentials on the server socket. StartNetworkDiscovery sends the serialized BroadcastData every
 * 250 ms and records in IsDiscovering whether that started. Received broadcasts go to the base
 * handler first and then to the public OnReceiveBroadcast delegate.
 */
using System;
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class NetworkDiscoveryClient : BaseClient
    {
        /// <summary>
        /// Peers must use the same key, version and subversion for their broadcasts to be
        /// exchanged.
        /// </summary>
        private const int BroadcastKey = 2222;
        private const int BroadcastVersion = 1;
        private const int BroadcastSubVersion = 1;
        private const int BroadcastInterval = 250;

        private byte[] msgOutBuffer;

        public NetworkDiscoveryClient(int bufferSize, int maxConnections, int serverPort, ConnectionCreator connectionCreator = null) : base(bufferSize, maxConnections, serverPort, connectionCreator)
        {
            byte error;
            NetworkTransport.SetBroadcastCredentials(ServerSocket,BroadcastKey,BroadcastVersion,BroadcastSubVersion,out error);
        }

        public BroadcastData BroadcastData { get; set; }
        public bool IsDiscovering { get; private set; }

        public void StartNetworkDiscovery()
        {
            // BroadcastData must be set beforehand; its serialized string is packed at two bytes
            // per character by Tools.GetBytes.
            msgOutBuffer = Tools.GetBytes(BroadcastData.Serialize());
            try
            {
                byte error;
                bool isDiscoveryStarted = NetworkTransport.StartBroadcastDiscovery(ServerSocket, ServerPort, BroadcastKey, BroadcastVersion, BroadcastSubVersion, msgOutBuffer, msgOutBuffer.Length, BroadcastInterval, out error);

                if (!isDiscoveryStarted)
                {
                    IsDiscovering = false;
                }
                else
                {
                    IsDiscovering = true;
                }
            }
            catch (Exception)
            {
                // Any exception while starting leaves IsDiscovering false instead of propagating.
                IsDiscovering = false;
            }
        }

        public void StopNetworkDiscovery()
        {
            // The flag is cleared even when no discovery is running, and StopBroadcastDiscovery is
            // called only when one is.
            IsDiscovering = false;
            if (NetworkTransport.IsBroadcastDiscoveryRunning())
            {
                NetworkTransport.StopBroadcastDiscovery();
            }
        }

        public Action<string, string> OnReceiveBroadcast = (address, message) => { };
        protected override void OnReceivedBroadcastCallback(string address, string message)
        {
            base.OnReceivedBroadcastCallback(address, message);
            OnReceiveBroadcast(address, message);
        }
    }
}
