/*
 * Routes main-menu input to the game controller. New game starts at once when the app is purchased
 * or a free game is available for the current game type; otherwise the buy offer is shown. Dialog
 * answers are dispatched by asking DialogController which dialog was answered. The back button
 * opens the home dialog in the menu, or pauses with a pause dialog in game. All three dialog
 * handlers and the back-button handler return early while the game type is MultiPlayer.
 */
using Ru.Mirefen.AirhockeyVR.Game;
using Ru.Mirefen.AirhockeyVR.IAP;
using Ru.Mirefen.PingPongVR;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class Menu : MonoBehaviour
    {
        public MenuDialog MenuDialog;
        public MenuDialogController DialogController;

        private GameController gameController;

        public void ClickOnNewGameButton()
        {
            if (PurchasesStorage.IsAppPurchased)
            {
                gameController.StartNewGame();
            }
            else
            {
                if (FreeGameInfo.AvailableForCurrentGameType())
                {
                    gameController.StartNewGame();
                }
                else
                {
                    DialogController.ShowBuyAppOfferingDialog();
                }
            }
        }

        public void OnYesClick(MenuDialog dialog)
        {
            if (IsMultiplayerNow())
                return;

            if (DialogController.IsOculusHomeDialog(dialog))
            {
                Application.Quit();
            }
            else if (DialogController.IsGamePausedDialog(dialog))
            {
                gameController.StopGame();
            }
            else if (DialogController.IsNewGameOfferingDialog(dialog))
            {
                // The method is invoked by name after 1/60 s, so renaming ClickOnNewGameButton
                // breaks this call without a compile error. The call still passes through the
                // purchase and free-game checks.
                Invoke("ClickOnNewGameButton", 1f / 60f);
            }
            else if (DialogController.IsBuyAppOfferingDialog(dialog))
            {
                PurchasesStorage.IsAppPurchased = true;
            }
        }

        public void OnNoClick(MenuDialog dialog)
        {
            if (IsMultiplayerNow())
                return;

            if (DialogController.IsGamePausedDialog(dialog))
            {
                gameController.ResumeGame();
            }
            else if (DialogController.IsNewGameOfferingDialog(dialog))
            {
                // Declining the new-game offer, by No or by cancel, fires the controller's menu
                // event instead of starting another game.
                gameController.ProvokeOnMenuEvent();
            }
        }

        public void OnCancel(MenuDialog dialog)
        {
            if (IsMultiplayerNow())
                return;

            if (DialogController.IsGamePausedDialog(dialog))
            {
                gameController.ResumeGame();
            }
            else if (DialogController.IsNewGameOfferingDialog(dialog))
            {
                gameController.ProvokeOnMenuEvent();
            }
        }

        public void OnBackButtonTap(OVRTouchpadSimpleHelper.BackButtonEventData eventData)
        {
            if (IsMultiplayerNow())
                return;

            // Back presses that another handler has already marked as used are ignored.
            if (eventData.IsUsed)
                return;

            // A back press in any status other than Menu or Game does nothing.
            if (gameController.CurrentStatus == GameStatus.Menu)
            {
                DialogController.ShowOculusHomeDialog();
            }
            else if (gameController.CurrentStatus == GameStatus.Game)
            {
                gameController.PauseGame();
                DialogController.ShowGamePausedDialog();
            }
        }

        private void Start()
        {
            gameController = GameController.Instance;
            // Only the fifth slot, which passes a PlayerType, is filled. OnGameFinish ignores that
            // value and shows the new-game offer.
            GameControllerTool.SubscribeToGameController(null, null, null, null, OnGameFinish, null,
                null);
        }

        private void OnGameFinish(PlayerType arg0)
        {
            DialogController.ShowNewGameOfferingDialog();
        }

        private bool IsMultiplayerNow()
        {
            return Settings.CurrentGameType == Settings.GameType.MultiPlayer;
        }
    }
}
