/*
 * Shows the menu buttons only while no game is running and no dialog is open, by combining two
 * flags into the object's active state. The local and the network game controllers both drive the
 * game flag: it clears just before a game starts and is set again when a game finishes or is
 * interrupted. Dialog visibility events drive the other flag.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class MenuButtonsHolder : MonoBehaviour
    {
        bool gameStateVisiblity = true;
        
        bool dialogStateVisibility = true;

        public void OnDialogVisiblityChange(bool dialogVisibility)
        {
            // An open dialog hides the buttons, so this flag stores the inverse of the dialog's
            // visibility.
            dialogStateVisibility = !dialogVisibility;
            SetVisiblity();
        }

        private void Start()
        {
            GameControllerTool.SubscribeToGameController(
                    null,
                    OnPreGameStart,
                    null,
                    null,
                    OnGameFinish,
                    OnGameInterrupt);

            GameControllerTool.SubscribeToNetworkGameController(
                    null,
                    OnPreGameStart,
                    null,
                    null,
                    OnGameFinish,
                    OnGameInterrupt);

            SetVisiblity();
        }

        void OnGameFinish(PlayerType arg0)
        {
            gameStateVisiblity = true;
            SetVisiblity();
        }

        void OnGameInterrupt()
        {
            gameStateVisiblity = true;
            SetVisiblity();
        }

        void OnPreGameStart()
        {
            gameStateVisiblity = false;
            SetVisiblity();
        }

        void SetVisiblity()
        {
            this.gameObject.SetActive(gameStateVisiblity && dialogStateVisibility);
        }
    }
}
