/*
 * Cycles the graphics effect level, starting on the variant named after
 * Settings.CurrentEffectLevel.
 */
using System;
using Ru.Mirefen.AirhockeyVR.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class GraphicsQualityButton : MultiVariativeListItemButton
    {
        protected override string GetMetaData()
        {
            return Settings.CurrentEffectLevel.ToString();
        }

        protected override void OnClick()
        {
            base.OnClick();
            // The variant's metadata must equal a member name of Settings.EffectLevel, because
            // Enum.Parse throws on any other string.
            Settings.CurrentEffectLevel = (Settings.EffectLevel) Enum.Parse(typeof(Settings.EffectLevel), variationsContainer.CurrentVariant.MetaData);
        }
    }
}
