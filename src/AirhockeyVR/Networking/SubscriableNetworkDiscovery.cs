/*
 * Extends NetworkDiscovery so other code can subscribe to each received broadcast, getting the
 * sender address and its data after the base handling runs.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public class SubscriableNetworkDiscovery : NetworkDiscovery
    {
        public Action<string, string> OnReceiveIp = (ip, data) => { };

        public override void OnReceivedBroadcast(string fromAddress, string data)
        {
            base.OnReceivedBroadcast(fromAddress, data);

            OnReceiveIp(fromAddress, data);
        }
    }
}
