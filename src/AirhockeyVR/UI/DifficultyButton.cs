/*
 * Shows the bot difficulty as a sprite from DifficultyIconsMap, refreshed on each level-change
 * event. It is interactive and opaque only in SinglePlayer. Other game types dim it to 0.3 alpha
 * and mark its MenuButton disabled. A click only closes an open drop list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class DifficultyButton : MonoBehaviour
    {
        public AnimatedVerticalLayout DropList;

        private DifficultyIconsMap iconsMap;
        private CanvasGroup canvasGroup;
        private MenuButton menuButton;

        public void OnClick()
        {
            if (DropList.IsClosed == false)
            {
                DropList.Close();
            }
        }

        private void Awake()
        {
            iconsMap = GetComponent<DifficultyIconsMap>();
            canvasGroup = GetComponent<CanvasGroup>();
            menuButton = GetComponent<MenuButton>();

            SetCurrentIcon();

            // These are Settings-level events, so OnDestroy removes the listeners to stop them
            // calling into a destroyed object.
            Settings.OnCurrentLevelBotChange.AddListener(OnBotLevelChange);
            Settings.OnGameTypeChange.AddListener(OnGameTypeChange);
            // Applied once here because the listener reacts only to later changes.
            OnGameTypeChange();
        }

        private void OnDestroy()
        {
            Settings.OnCurrentLevelBotChange.RemoveListener(OnBotLevelChange);
            Settings.OnGameTypeChange.RemoveListener(OnGameTypeChange);
        }

        private void SetCurrentIcon()
        {
            GetComponent<Image>().sprite = iconsMap.GetIconForLevel(Settings.CurrentBotLevel);
        }

        private void OnBotLevelChange()
        {
            SetCurrentIcon();
        }

        private void SetEnable(bool enable)
        {
            canvasGroup.interactable = enable;
            canvasGroup.alpha = enable ? 1 : 0.3f;
            menuButton.IsDisabled = !enable;
        }

        private void OnGameTypeChange()
        {
            SetEnable(Settings.CurrentGameType == Settings.GameType.SinglePlayer);
        }
    }
}
