/*
 * Shows the icon for the current game type and multiplayer type, refreshed on both settings
 * events. A click only closes the drop list if it is open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class GameSettingsButton : MonoBehaviour
    {
        public AnimatedVerticalLayout DropList;

        private GameTypeIconMap iconsMap;
        
        public void OnClick()
        {
            if (DropList.IsClosed == false)
            {
                DropList.Close();
            }
        }

        private void Awake()
        {
            iconsMap = GetComponent<GameTypeIconMap>();
            Settings.OnGameTypeChange.AddListener(SetCurrentIcon);
            Settings.OnMultiPlayerTypeChange.AddListener(SetCurrentIcon);
            // Applied once here because the listeners fire only on later changes.
            SetCurrentIcon();
        }

        private void SetCurrentIcon()
        {
            GetComponent<Image>().sprite = iconsMap.GetIcon(Settings.CurrentGameType, Settings.CurrentMultiPlayerType);
        }
    }
}
