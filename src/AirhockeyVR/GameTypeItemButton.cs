/*
 * Variant button bound to the game-type setting. Its metadata is the current game type's enum
 * name. A click reads whichever variant is current after base.OnClick and parses its metadata back
 * into Settings.CurrentGameType.
 */
using Ru.Mirefen.AirhockeyVR.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class GameTypeItemButton : MultiVariativeListItemButton
    {
        public CanvasGroupDisabler Disabler;

        protected override string GetMetaData()
        {
            return Settings.CurrentGameType.ToString();
        }

        protected override void OnClick()
        {
            base.OnClick();
            Settings.CurrentGameType = Tools.ParseEnum<Settings.GameType>(variationsContainer.CurrentVariant.MetaData);
        }

        protected override void Start()
        {
            base.Start();
        }
    }
}
