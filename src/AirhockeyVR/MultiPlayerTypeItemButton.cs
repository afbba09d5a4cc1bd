/*
 * Cycles the multiplayer type setting like the other option buttons, and also enables its canvas
 * group only while the game type is MultiPlayer. The check runs on Start, on every enable and on
 * each game type change event, and the listener is removed on destroy.
 */
using Ru.Mirefen.AirhockeyVR.UI;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class MultiPlayerTypeItemButton : MultiVariativeListItemButton
    {
        public CanvasGroupDisabler Disabler;

        protected override string GetMetaData()
        {
            return Settings.CurrentMultiPlayerType.ToString();
        }

        protected override void OnClick()
        {
            base.OnClick();
            Settings.CurrentMultiPlayerType = Tools.ParseEnum<Settings.MultiPlayerType>(variationsContainer.CurrentVariant.MetaData);
        }

        protected override void Start()
        {
            base.Start();
            Settings.OnGameTypeChange.AddListener(CheckGameType);
            CheckGameType();
        }

        void OnDestroy()
        {
            Settings.OnGameTypeChange.RemoveListener(CheckGameType);
        }

        void OnEnable()
        {
            CheckGameType();
        }

        void CheckGameType()
        {
            Disabler.IsEnabled = Settings.CurrentGameType == Settings.GameType.MultiPlayer;
        }
    }
}
