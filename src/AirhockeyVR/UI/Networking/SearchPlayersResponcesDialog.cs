/*
 * Lists match candidates found by LocaleMatchMaking as buttons, and marks each button to show the
 * state of game requests made through NetworkLobby. Enabling the dialog opens the lobby and
 * disabling it closes the lobby. Candidate add and remove events create and destroy buttons, kept
 * in a dictionary keyed by RemoteCandidate. Candidates whose broadcast is a random game are
 * skipped, and a "not found" text shows while the dictionary is empty. Lobby events carry
 * connections, which are matched to candidates by address before a mark changes. A network game
 * start hides the dialog, which also closes the lobby through OnDisable.
 */
using System.Collections.Generic;
using System.Linq;
using Ru.Mirefen.AirhockeyVR.Networking;
using Ru.Mirefen.AirhockeyVR.Networking.Lobby;
using Ru.Mirefen.SocketMessagingV2;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI.Networking
{
    public class SearchPlayersResponcesDialog : VisibilityBehaviour
    {
        public LocaleMatchMaking LocaleMatchMaking;
        public NetworkLobbyBehaviour NetworkLobby;
        public RectTransform CandidateButtonsHolder;
        public GameObject CandidateButtonPrefab;
        public Text PlayersNotFoundText;
        
        private StormHockeyConnection connection;
        /// <summary>
        /// The only record of which candidates have buttons; both the address lookup and the
        /// not-found text depend on it.
        /// </summary>
        private Dictionary<RemoteCandidate, SearchPlayersCandidateButton> candidateButtons =
            new Dictionary<RemoteCandidate, SearchPlayersCandidateButton>();

        protected virtual void OnEnable()
        {
            // Paired with CloseLobby in OnDisable, so the lobby is open exactly while the dialog
            // is active.
            NetworkLobby.OpenLobby(false);
        }

        protected virtual void OnDisable()
        {
            NetworkLobby.CloseLobby();
        }

        private void Awake()
        {
            // Subscribed once in Awake and never removed, so handlers stay attached while the
            // dialog is hidden.
            NetworkLobby.OnGameRequested += OnGameRequested;
            NetworkLobby.OnGameRequestCanceled += OnGameRequestCanceled;
            NetworkLobby.OnNetworkGameStarted += OnNetworkGameStarted;

            LocaleMatchMaking.OnAddCandidate += OnAddCandidate;
            LocaleMatchMaking.OnRemoveCandidate += OnRemoveCandidate;
        }

        private void OnRemoveCandidate(RemoteCandidate remoteCandidate)
        {
            // Unknown candidates, such as skipped random-game ones, are ignored, but the not-found
            // check still runs.
            if (candidateButtons.ContainsKey(remoteCandidate))
            {
                SearchPlayersCandidateButton candidateButton = candidateButtons[remoteCandidate];
                // Unhooked before destroying, so the click handler drops its link to the destroyed
                // button.
                candidateButton.OnClick -= OnClick;
                Destroy(candidateButton.gameObject);
                candidateButtons.Remove(remoteCandidate);
            }

            CheckPlayersNotFoundText();
        }

        private void OnAddCandidate(RemoteCandidate remoteCandidate)
        {
            if (remoteCandidate != null)
            {
                // Null candidates and random-game broadcasts get no button.
                if (!remoteCandidate.BroadcastData.IsRandomGame)
                {
                    GameObject candidateButtonGo = Instantiate(CandidateButtonPrefab);
                    // worldPositionStays false keeps the prefab's local layout under the holder.
                    candidateButtonGo.GetComponent<RectTransform>().SetParent(CandidateButtonsHolder, false);

                    SearchPlayersCandidateButton candidateButton = candidateButtonGo.GetComponent<SearchPlayersCandidateButton>();
                    candidateButton.ConnectionData = new SearchPlayersCandidateButton.Data()
                    {
                        RemoteCandidate = remoteCandidate,
                    };

                    candidateButton.OnClick += OnClick;
                    // A new button starts unmarked until a request involves it.
                    candidateButton.HideMark();

                    // Dictionary.Add throws if the same candidate is reported twice without a
                    // removal in between.
                    candidateButtons.Add(remoteCandidate, candidateButton);
                }
            }

            CheckPlayersNotFoundText();
        }

        private void OnNetworkGameStarted()
        {
            Visibility = false;
        }

        private void OnGameRequestCanceled(StormHockeyConnection stormHockeyConnection)
        {
            // If the canceled connection is the one the request controller holds as
            // RequestingConnection, its button reverts to the selected mark; otherwise its mark is
            // hidden.
            if (stormHockeyConnection == NetworkLobby.LobbyRequestController.RequestingConnection)
            {
                CheckConnAndDoAction(stormHockeyConnection, CheckAndDoAction.ShowSelectedMark);
            }
            else
            {
                CheckConnAndDoAction(stormHockeyConnection, CheckAndDoAction.HideMark);
            }
        }

        private void OnGameRequested(StormHockeyConnection stormHockeyConnection)
        {
            // A game request on a listed connection shows the play mark on the matching button.
            CheckConnAndDoAction(stormHockeyConnection, CheckAndDoAction.ShowPlayMark);
        }

        private void CheckPlayersNotFoundText()
        {
            // Visible only when no candidate buttons exist.
            PlayersNotFoundText.gameObject.SetActive(candidateButtons.Keys.Count <= 0);
        }

        /// <summary>
        /// Example: while requesting A, a click on B hides A's mark, cancels the request, then
        /// requests B and marks it selected. A click on A itself only cancels and hides the mark,
        /// so the click toggles the request off.
        /// </summary>
        private void OnClick(RemoteCandidate candidate)
        {
            if (NetworkLobby.LobbyRequestController.InRequesting)
            {
                StormHockeyConnection connection = NetworkLobby.LobbyRequestController.RequestingConnection;
                CheckConnAndDoAction(connection, CheckAndDoAction.HideMark);
                NetworkLobby.CancelRequest();

                // Compared by address because the pending request is a connection and the click
                // gives a candidate.
                if (connection.Address != candidate.Address)
                {
                    NetworkLobby.RequestToGame(candidate);
                    CheckConnAndDoAction(candidate, CheckAndDoAction.ShowSelectedMark);
                }
            }
            else
            {
                NetworkLobby.RequestToGame(candidate);
                CheckConnAndDoAction(candidate, CheckAndDoAction.ShowSelectedMark);
            }
        }

        private void CheckConnAndDoAction(StormHockeyConnection conn, CheckAndDoAction action)
        {
            // Find returns null when no listed candidate has this address, so such connections
            // change nothing.
            RemoteCandidate candidate = candidateButtons.Keys.ToList().Find(x => x.Address == conn.Address);
            if (candidate != null)
            {
                CheckConnAndDoAction(candidate, action);
            }
        }

        private void CheckConnAndDoAction(RemoteCandidate candidate, CheckAndDoAction action)
        {        
            // Candidates without a button are skipped.
            if (candidateButtons.ContainsKey(candidate))
            {
                SearchPlayersCandidateButton candidateButton = candidateButtons[candidate];
                switch (action)
                {
                    case CheckAndDoAction.HideMark:        
                        candidateButton.HideMark();
                        break;
                    case CheckAndDoAction.ShowPlayMark:
                        candidateButton.ShowPlayMark();
                        break;
                    case CheckAndDoAction.ShowSelectedMark:
                        candidateButton.ShowSelectedMark();
                        break;
                }
            }
        }

        /// <summary>
        /// Mark operations passed to CheckConnAndDoAction.
        /// </summary>
        private enum CheckAndDoAction
        {
            ShowSelectedMark,
            ShowPlayMark,
            HideMark,
            OnRemoveConnection,
        }
    }
}
