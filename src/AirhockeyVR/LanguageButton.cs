/*
 * Cycles the language setting. It starts on the variant whose metadata equals
 * Settings.CurrentLanguage, and each click stores the chosen variant's metadata as the new
 * language.
 */
using Ru.Mirefen.AirhockeyVR.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class LanguageButton : MultiVariativeListItemButton
    {
        protected override string GetMetaData()
        {
            return Settings.CurrentLanguage;
        }
        
        protected override void OnClick()
        {
            base.OnClick();
            Settings.CurrentLanguage = variationsContainer.CurrentVariant.MetaData;
        }
    }
}
