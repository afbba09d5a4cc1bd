/*
 * Toggles sound through boolean variants. On click, bool.Parse reads the selected variant's
 * metadata, so it must say "True" or "False" (case ignored).
 */
using Ru.Mirefen.AirhockeyVR.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class SoundButton : MultiVariativeListItemButton
    {
        protected override string GetMetaData()
        {
            return Settings.SoundOn.ToString();
        }

        protected override void OnClick()
        {
            base.OnClick();
            Settings.SoundOn = bool.Parse(variationsContainer.CurrentVariant.MetaData);
        }
    }
}
