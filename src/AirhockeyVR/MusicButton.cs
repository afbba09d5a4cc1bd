/*
 * Toggles music through boolean variants. On click, bool.Parse reads the selected variant's
 * metadata, so it must say "True" or "False" (case ignored).
 */
using Ru.Mirefen.AirhockeyVR.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class MusicButton : MultiVariativeListItemButton
    {
        protected override string GetMetaData()
        {
            return Settings.MusicOn.ToString();
        }

        protected override void OnClick()
        {
            base.OnClick();
            Settings.MusicOn = bool.Parse(variationsContainer.CurrentVariant.MetaData);
        }
    }
}
