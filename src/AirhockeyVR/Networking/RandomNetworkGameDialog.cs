/*
 * Runs a timed random matchmaking search. While enabled, it keeps the lobby open, collects
 * discovered candidates that advertise a random game, and updates a localized countdown message
 * each second. On every third second it either cancels a pending request or sends a request to a
 * randomly chosen candidate. A started network game hides the dialog, and the end of the timer
 * runs OnTickCountEndCallback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ru.Mirefen.AirhockeyVR.UI.Networking;
using Ru.Mirefen.AirhockeyVR.Networking.Lobby;
using Ru.Mirefen.SocketMessagingV2;
using AdvancedUI.Localization;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public class RandomNetworkGameDialog : RandomNetworkGameDialogTime
    {
        public LocaleMatchMaking LocaleMatchMaking;

        const string LocalizationPrefix = "searching_for_game_";

        public LocalizedText Message;

        public NetworkLobbyBehaviour NetworkLobby;

        bool isInited;

        public System.Action OnTickCountEndCallback = () => { };

        List<RemoteCandidate> allConnections = new List<RemoteCandidate>();

        protected override void OnEnable()
        {
            base.OnEnable();
            // OnEnable can run before Start, so Init is called from both and guards itself with
            // isInited to subscribe the handlers only once.
            Init();
            allConnections.Clear();
            NetworkLobby.OpenLobby(true);

            Message.Key = "searching_for_game_0";
            Message.Revalidate(Settings.CurrentLanguage);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            NetworkLobby.CloseLobby();
            allConnections.Clear();
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected void Start()
        {
            Init();
        }

        protected override void OnTick(int second)
        {
            base.OnTick(second);
            Message.Key = LocalizationPrefix + second;
            Message.Revalidate(Settings.CurrentLanguage);
            // With 30 ticks this fires at seconds 3, 6, ..., 30. A request made at second 3 that
            // is still pending at second 6 is cancelled, and a new one can go out at second 9.
            if (second % 3 == 0)
            {
                TryToRequestGame();
            }
        }

        protected override void OnTickCountEnd()
        {
            base.OnTickCountEnd();
            OnTickCountEndCallback();
        }

        void Init()
        {
            if (isInited)
            {
                return;
            }

            NetworkLobby.OnNetworkGameStarted += OnNetworkGameStarted;

            LocaleMatchMaking.OnAddCandidate += OnAddCandidate;
            LocaleMatchMaking.OnRemoveCandidate += OnRemoveCandidate;

            isInited = true;
        }

        void OnNetworkGameStarted()
        {
            Visibility = false;
        }

        void OnRemoveCandidate(RemoteCandidate remoteCandidate)
        {
            allConnections.Remove(remoteCandidate);
        }

        void OnAddCandidate(RemoteCandidate remoteCandidate)
        {
            if (remoteCandidate.BroadcastData.IsRandomGame)
            {
                allConnections.Add(remoteCandidate);
            }
        }

        void TryToRequestGame()
        {
            if (NetworkLobby.InRequesting)
            {
                NetworkLobby.CancelRequest();
            }
            else
            {
                if (allConnections.Count > 0)
                {
                    var count = allConnections.Count;
                    // Random.Range with integer bounds excludes the upper bound, so any index from
                    // 0 to count - 1 can be picked.
                    var randomCandidate = allConnections[Random.Range(0, count)];
                    NetworkLobby.RequestToGame(randomCandidate);
                }
            }
        }
    }
}
