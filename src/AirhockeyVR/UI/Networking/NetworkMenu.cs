/*
 * Connects the network play menu to dialogs, the back button and the network game controller.
 * Opening the search or random game dialog hides the menu buttons and control buttons, and each
 * way of closing those dialogs brings them back. In a running network game, the back button pauses
 * play and asks whether to end it: yes stops the game, while no or cancel resumes it. Every dialog
 * and back-button handler returns at once while the game type is SinglePlayer.
 */
using Ru.Mirefen.AirhockeyVR.Game;
using Ru.Mirefen.AirhockeyVR.Networking;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.AirhockeyVR.Networking.Lobby;
using UnityEngine;
using UnityEngine.UI;
using Ru.Mirefen.AirhockeyVR.IAP;
using Ru.Mirefen.SocketMessagingV2;

namespace Ru.Mirefen.AirhockeyVR.UI.Networking
{
    public class NetworkMenu : MonoBehaviour
    {
        public GameObject MenuButtons;

        public MenuDialog MenuDialog;
        
        public MenuDialogController DialogController;

        public SearchPlayersResponcesDialog SearchPlayersResponcesDialog;
        public RandomNetworkGameDialog RandomNetworkGameDialog;

        public ControlButtons ControlButtons;

        NetworkGameController networkGameController;

        private void Awake()
        {
            GameControllerTool.SubscribeToNetworkGameController(null, null, null, null,
                onGameFinish: OnGameFinish);

            // When the random game dialog's timer runs out, the dialog is closed and the menu
            // restored, just as on a manual cancel.
            RandomNetworkGameDialog.OnTickCountEndCallback += () =>
            {
                CancelRandomGameDialog();
            };
        }

        void Start()
        {
            networkGameController = NetworkGameControllerBehaviour.Instance.GameController;
        }

        void OnGameFinish(PlayerType winner)
        {
            // A finished network game reuses the search-dialog cancel path to restore the menu.
            ClickOnSearchPlayersResponceDialogCancel();
        }

        public void OnYesClick(MenuDialog dialog)
        {
            if (IsSinglePlayerNow())
            {
                return;
            }

            // Only the end-network-game question is handled here; answers to other labelled
            // dialogs are ignored.
            if (DialogController.IsEndNetworkGameDialog(dialog))
            {
                networkGameController.StopGame();
            }
        }

        public void OnNoClick(MenuDialog dialog)
        {
            if (IsSinglePlayerNow())
            {
                return;
            }

            if (DialogController.IsEndNetworkGameDialog(dialog))
            {
                networkGameController.ResumeGame();
            }
        }

        public void OnCancel(MenuDialog dialog)
        {
            if (IsSinglePlayerNow())
            {
                return;
            }

            if (DialogController.IsEndNetworkGameDialog(dialog))
            {
                networkGameController.ResumeGame();
            }
        }

        public void ClickOnNewNetWorkGame()
        {
            SearchPlayersResponcesDialog.Visibility = true;
            ControlButtons.VisibilityAsActivated = false;
            MenuButtons.SetActive(false);
        }

        public void ClickOnRandomGame()
        {
            // Random play is allowed when the app is purchased or a free game is available for the
            // current game type; otherwise a purchase offer dialog is shown.
            if (PurchasesStorage.IsAppPurchased)
            {
                RandomNetworkGameDialog.Visibility = true;
                ControlButtons.VisibilityAsActivated = false;
                MenuButtons.SetActive(false);
            }
            else
            {
                if (FreeGameInfo.AvailableForCurrentGameType())
                {
                    RandomNetworkGameDialog.Visibility = true;
                    ControlButtons.VisibilityAsActivated = false;
                    MenuButtons.SetActive(false);
                }
                else
                {
                    DialogController.ShowBuyAppOfferingDialog();
                }
            }
        }

        public void ClickOnSearchPlayersResponceDialogCancel()
        {
            SearchPlayersResponcesDialog.Visibility = false;
            ControlButtons.VisibilityAsActivated = true;
            MenuButtons.SetActive(true);
        }
        
        public void OnBackButtonTap(OVRTouchpadSimpleHelper.BackButtonEventData eventData)
        {
            if (IsSinglePlayerNow())
            {
                return;
            }

            // A press that was already consumed, for example by an open MenuDialog closing itself,
            // is ignored.
            if (eventData.IsUsed)
            {
                return;
            }

            if (networkGameController.CurrentStatus == GameStatus.Game)
            {
                networkGameController.PauseGame();
                DialogController.ShowEndNetworkGameDialog();
            }
            else if (networkGameController.CurrentStatus == GameStatus.Menu)
            {
                // In the menu, the back button closes the random game dialog first, then the
                // search dialog. Only when neither is open does it show the platform quit
                // confirmation.
                if (RandomNetworkGameDialog.Visibility)
                {
                    CancelRandomGameDialog();
                }
                else if (SearchPlayersResponcesDialog.Visibility)
                {
                    ClickOnSearchPlayersResponceDialogCancel();
                }
                else
                {
                    DialogController.ShowOculusHomeDialog();
                }
            }
        }

        void CancelRandomGameDialog()
        {
            RandomNetworkGameDialog.Visibility = false;
            ControlButtons.VisibilityAsActivated = true;
            MenuButtons.SetActive(true);
        }

        bool IsSinglePlayerNow()
        {
            return Settings.CurrentGameType == Settings.GameType.SinglePlayer;
        }
    }
}
