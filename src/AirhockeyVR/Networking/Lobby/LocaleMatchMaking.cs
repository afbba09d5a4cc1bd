/*
 * Keeps the list of devices found on the local network while this device broadcasts its own lobby.
 * Each broadcast heard through the client's discovery makes or refreshes a RemoteCandidate for the
 * sender's address: its last update time and the parsed BroadcastData. A new candidate raises
 * OnAddCandidate. A candidate whose broadcast carries a new lobby start time (the device closed its
 * lobby and opened one again, maybe as a random game) is announced again, removed then added, so
 * listeners that filter on the data see the change. A candidate not heard for CandidateTimeout
 * seconds, and every candidate once this device stops broadcasting, raises OnRemoveCandidate and
 * drops. The device's own broadcast, recognized by its start time, is ignored.
 */
using System;
using System.Collections.Generic;
using Ru.Mirefen.SocketMessagingV2;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.Networking.Lobby
{
    public class LocaleMatchMaking : MonoBehaviour
    {
        public StormHockeyClientBehaviour ClientBehaviour;

        /// <summary>
        /// Seconds of unscaled time without a broadcast after which a candidate drops; devices
        /// broadcast every 250 ms.
        /// </summary>
        public float CandidateTimeout = 2f;

        public Action<RemoteCandidate> OnAddCandidate = candidate => { };
        public Action<RemoteCandidate> OnRemoveCandidate = candidate => { };

        private NetworkDiscoveryClient discoveryClient;
        private List<RemoteCandidate> candidates = new List<RemoteCandidate>();

        private void Start()
        {
            // The client is created in the client behaviour's Awake, so it is taken here.
            discoveryClient = (NetworkDiscoveryClient) ClientBehaviour.Client;
            discoveryClient.OnReceiveBroadcast += OnReceiveBroadcast;
        }

        private void Update()
        {
            for (int i = candidates.Count - 1; i >= 0; i--)
            {
                RemoteCandidate candidate = candidates[i];
                if (!discoveryClient.IsDiscovering || Time.unscaledTime - candidate.LastUpdateTime > CandidateTimeout)
                {
                    candidates.RemoveAt(i);
                    OnRemoveCandidate(candidate);
                }
            }
        }

        private void OnReceiveBroadcast(string fromAddress, string message)
        {
            string address;
            if (!discoveryClient.IsDiscovering || !IpExtracter.Extract(fromAddress, out address))
            {
                return;
            }

            BroadcastData broadcastData = BroadcastData.Parse(message);
            if (broadcastData.ServerStartTime == discoveryClient.BroadcastData.ServerStartTime)
            {
                return;
            }

            RemoteCandidate candidate = candidates.Find(x => x.Address == address);
            if (candidate == null)
            {
                candidate = new RemoteCandidate
                {
                    Address = address,
                    LastUpdateTime = Time.unscaledTime,
                    BroadcastData = broadcastData
                };
                candidates.Add(candidate);
                OnAddCandidate(candidate);
            }
            else if (candidate.BroadcastData.ServerStartTime != broadcastData.ServerStartTime)
            {
                OnRemoveCandidate(candidate);
                candidate.LastUpdateTime = Time.unscaledTime;
                candidate.BroadcastData = broadcastData;
                OnAddCandidate(candidate);
            }
            else
            {
                candidate.LastUpdateTime = Time.unscaledTime;
            }
        }
    }
}
