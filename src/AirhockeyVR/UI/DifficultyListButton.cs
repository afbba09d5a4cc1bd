/*
 * Marks a difficulty item as selected when its Level equals Settings.CurrentBotLevel. The check
 * runs in Start and on each level-change event. A click only writes Level into the setting and
 * recolors nothing itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class DifficultyListButton : MonoBehaviour
    {
        public BotLevelController.Level Level;

        private ListItemButton listItemButton;

        private void Awake()
        {
            listItemButton = GetComponent<ListItemButton>();
            GetComponent<Button>().onClick.AddListener(OnClick);
            Settings.OnCurrentLevelBotChange.AddListener(OnLevelChange);
        }

        private void Start()
        {
            // Runs in Start so that ListItemButton's Awake has already cached the caption and icon
            // this call recolors.
            CheckIfButtonLevelSameAsLevelKeeperLevel();
        }

        private void OnLevelChange()
        {
            CheckIfButtonLevelSameAsLevelKeeperLevel();
        }

        private void CheckIfButtonLevelSameAsLevelKeeperLevel()
        {
            if (Settings.CurrentBotLevel == Level)
                listItemButton.SetAsSelect();
            else
                listItemButton.ResetSelect();
        }

        private void OnClick()
        {
            Settings.CurrentBotLevel = Level;
        }
    }
}
