// The game scene's LAN layer, built as the scene file holds it: the StormHockey client with the
// device search and the lobby, the LAN menu (find players, random game) with its dialogs, the back
// button and end-network-game dialog wiring, the gameplay messages and the ball events counted on
// the owner's side only.
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Networking;
using Ru.Mirefen.AirhockeyVR.Networking.Lobby;
using Ru.Mirefen.AirhockeyVR.UI.Networking;
using Ru.Mirefen.PingPongVR.Ball.EventQueue;
using Ru.Mirefen.PingPongVR.Network;
using AdvancedUI.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        static partial void Network()
        {
            var (matchMaking, lobby) = Lan();

            // The menu's control buttons are the interface part's; the LAN menu hides them while its dialogs are open.
            var controls = Object.FindObjectOfType<ControlButtons>();

            var searchDialog = SearchDialog(matchMaking, lobby);
            var randomDialog = RandomDialog(canvas, false, matchMaking, lobby);

            var dialogController = menu.GetComponent<MenuDialogController>();
            var networkMenu = Obj("NetworkMenu").Add<NetworkMenu>(m =>
            {
                m.MenuButtons = menuButtons;
                m.MenuDialog = dialog;
                m.DialogController = dialogController;
                m.SearchPlayersResponcesDialog = searchDialog;
                m.RandomNetworkGameDialog = randomDialog;
                m.ControlButtons = controls;
            });
            Button("FindPlayersButton", menuButtons, "Find players", networkMenu.ClickOnNewNetWorkGame);
            Button("RandomGameButton", menuButtons, "Random game", networkMenu.ClickOnRandomGame);
            Button("CancelButton", searchDialog.gameObject, "Cancel", networkMenu.ClickOnSearchPlayersResponceDialogCancel);

            Wire(dialog.OnYesClick, new UnityAction<MenuDialog>(networkMenu.OnYesClick));
            Wire(dialog.OnNoClick, new UnityAction<MenuDialog>(networkMenu.OnNoClick));
            Wire(dialog.OnCancel, new UnityAction<MenuDialog>(networkMenu.OnCancel));
            Wire(touchpad.OnBackButton, new UnityAction<OVRTouchpadSimpleHelper.BackButtonEventData>(networkMenu.OnBackButtonTap));

            lobby.gameObject.Add<NetworkGamePlayMessageDispatcher>();
            Object.FindObjectOfType<BallEventsQueue>().gameObject.Add<NetworkEventQueueController>();
        }

        /// <summary>The LAN object: the StormHockey client with the device search and the lobby (the air hockey scene's LAN layer too).</summary>
        internal static (LocaleMatchMaking, NetworkLobbyBehaviour) Lan()
        {
            var lan = Obj("LAN");
            // The broadcast carries this device's data as UTF-16 JSON (about 160 bytes with a short
            // device name), read into a buffer of this size, so the default 32 bytes won't hold it.
            var client = lan.Add<StormHockeyClientBehaviour>(c => c.BufferSize = 512);
            var matchMaking = lan.Add<LocaleMatchMaking>(m => m.ClientBehaviour = client);
            var lobby = lan.Add<NetworkLobbyBehaviour>(l => l.ClientBehaviour = client);
            return (matchMaking, lobby);
        }

        /// <summary>The list of devices found, one button each (made from the prefab), and "players not found" while it is empty.</summary>
        private static SearchPlayersResponcesDialog SearchDialog(LocaleMatchMaking matchMaking, NetworkLobbyBehaviour lobby)
        {
            var candidate = Button("CandidateButton", Prefabs("NetworkPrefabs"));
            var mark = candidate.transform.Find("Icon").GetComponent<Image>();
            candidate.gameObject.Add<SearchPlayersCandidateButton>(b =>
            {
                b.SelectedSprite = Sprite("selected");
                b.PlaySprite = Sprite("play");
                b.AvailableMark = mark;
            });

            var o = UI("SearchPlayersDialog", canvas);
            o.SetActive(false);
            var holder = UI("CandidateButtons", o);
            var notFound = Label("PlayersNotFound", o, "Players not found");
            return o.Add<SearchPlayersResponcesDialog>(d =>
            {
                d.LocaleMatchMaking = matchMaking;
                d.NetworkLobby = lobby;
                d.CandidateButtonsHolder = holder.GetComponent<RectTransform>();
                d.CandidateButtonPrefab = candidate.gameObject;
                d.PlayersNotFoundText = notFound;
            });
        }

        /// <summary>The random game search: a 30 s count with its localized "searching" message (open at once in the air hockey scene).</summary>
        internal static RandomNetworkGameDialog RandomDialog(GameObject parent, bool open, LocaleMatchMaking matchMaking, NetworkLobbyBehaviour lobby)
        {
            var o = UI("RandomGameDialog", parent);
            o.SetActive(open);
            var message = Label("Message", o);
            return o.Add<RandomNetworkGameDialog>(d =>
            {
                d.TickCount = 30;
                d.LocaleMatchMaking = matchMaking;
                d.NetworkLobby = lobby;
                d.Message = message.gameObject.Add<LocalizedText>();
            });
        }
    }
}
