/*
 * Debug IMGUI panel that draws one button per language of the first Localizator found, and
 * switches to that language when a button is clicked.
 */
using UnityEngine;

using AdvancedUI.Localization;
namespace AdvancedUI
{
    public class LocalizationTest : MonoBehaviour
    {
        Localizator localizator;

        void OnGUI()
        {
            if (localizator)
            {
                var languages = localizator.Languages;
                for (int i = 0; i < languages.Count; i++)
                {
                    // Buttons stack 40 pixels apart starting at y 40, so the third button (i = 2)
                    // sits at y 120.
                    if (GUI.Button(new Rect(15, 40*(i+1), 300f, 35f), languages[i]))
                    {
                        localizator.Language = languages[i];
                    }
                }
            }
        }

        void Awake()
        {
            localizator = FindObjectOfType<Localizator>();
        }
    }
}
