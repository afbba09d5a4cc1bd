/*
 * Keeps one game-type item's selected look in step with Settings and writes its targets back on
 * click. The item is selected when the game type equals TargetGameType and, unless that type is
 * SinglePlayer, the multiplayer type also matches. The check runs in Start and on both change
 * events.
 */
using Ru.Mirefen.Utility.Tweeners;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class GameTypeListButton : MonoBehaviour
    {
        public Settings.GameType TargetGameType;
        public Settings.MultiPlayerType TargetMultiPlayerGameType;

        private ListItemButton listItemButton;

        private void Awake()
        {
            listItemButton = GetComponent<ListItemButton>();
            GetComponent<Button>().onClick.AddListener(OnClick);
            Settings.OnGameTypeChange.AddListener(OnGameTypeChange);
            Settings.OnMultiPlayerTypeChange.AddListener(OnGameTypeChange);
        }

        private void OnGameTypeChange()
        {
            CheckIfButtonTypeAsSameType();
        }

        private void Start()
        {
            CheckIfButtonTypeAsSameType();
        }

        private void CheckIfButtonTypeAsSameType()
        {
            // E.g. current MultiPlayer with a different multiplayer type resets this item even
            // though the game type matches.
            if (Settings.CurrentGameType == TargetGameType)
            {
                if (Settings.CurrentGameType == Settings.GameType.SinglePlayer)
                {
                    listItemButton.SetAsSelect();
                }
                else if (Settings.CurrentMultiPlayerType == TargetMultiPlayerGameType)
                {
                    listItemButton.SetAsSelect();
                }
                else
                {
                    listItemButton.ResetSelect();
                }
            }
            else
            {
                listItemButton.ResetSelect();
            }
        }

        private void OnClick()
        {
            Settings.CurrentGameType = TargetGameType;
            // The multiplayer type is written only for MultiPlayer, so SinglePlayer items leave
            // the stored one unchanged.
            if (Settings.CurrentGameType == Settings.GameType.MultiPlayer)
                Settings.CurrentMultiPlayerType = TargetMultiPlayerGameType;
        }
    }
}
