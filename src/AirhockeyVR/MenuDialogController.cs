/*
 * Names the dialogs shared by the menu. Each Show method passes a fixed label and localization key
 * to the single MenuDialog, and each Is method tells a dialog apart by comparing its current label
 * with one of those labels. Labels and keys are public fields, so they can be edited per scene,
 * but a Show method and its matching Is check must keep using the same label field.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class MenuDialogController : MonoBehaviour
    {
        public string OculusHomeDialogLabel = "OculusHomeDialog";

        public string GamePausedDialogLabel = "GamePausedDialog";

        public string NewGameOfferingDialogLabel = "NewGameOfferingDialog";

        public string EndNetworkGameDialogLabel = "EndNetworkGameDialogLabel";

        public string BuyAppOfferingDialogLabel = "BuyAppOfferingDialogLabel";

        public string OculusHomeDialogMessageKey = "return_to_oculus_home";

        public string GamePausedDialogMessageKey = "game_is_paused";

        public string NewGameOfferingDialogMessageKey = "play_new_game_offering";

        public string EndNetworkGameDialogMessageKey = "end_network_game";

        public string BuyAppOfferingDialogMessageKey = "buy_app_offering_message";

        public MenuDialog Dialog;

        public void ShowGamePausedDialog()
        {
            Dialog.Show(GamePausedDialogLabel, GamePausedDialogMessageKey);
        }

        public void ShowOculusHomeDialog()
        {
            // Instead of the shared dialog, this asks the Oculus platform to show its own quit
            // confirmation UI.
            OVRPlugin.ShowUI(OVRPlugin.PlatformUI.ConfirmQuit);
        }

        public void ShowNewGameOfferingDialog()
        {
            Dialog.Show(NewGameOfferingDialogLabel, NewGameOfferingDialogMessageKey);
        }
        
        public void ShowEndNetworkGameDialog()
        {
            Dialog.Show(EndNetworkGameDialogLabel, EndNetworkGameDialogMessageKey);
        }

        public void ShowBuyAppOfferingDialog()
        {
            Dialog.Show(BuyAppOfferingDialogLabel, BuyAppOfferingDialogMessageKey);
        }

        public bool IsOculusHomeDialog(MenuDialog dialog)
        {
            return CheckLabel(dialog, OculusHomeDialogLabel);
        }

        public bool IsGamePausedDialog(MenuDialog dialog)
        {
            return CheckLabel(dialog, GamePausedDialogLabel);
        }

        public bool IsNewGameOfferingDialog(MenuDialog dialog)
        {
            return CheckLabel(dialog, NewGameOfferingDialogLabel);
        }
        
        public bool IsEndNetworkGameDialog(MenuDialog dialog)
        {
            return CheckLabel(dialog, EndNetworkGameDialogLabel);
        }

        public bool IsBuyAppOfferingDialog(MenuDialog dialog)
        {
            return CheckLabel(dialog, BuyAppOfferingDialogLabel);
        }

        bool CheckLabel(MenuDialog dialog, string label)
        {
            // This is plain string equality. A dialog closed through the back button has an empty
            // label, so it matches none of the non-empty labels.
            return dialog.Label == label;
        }
    }
}
