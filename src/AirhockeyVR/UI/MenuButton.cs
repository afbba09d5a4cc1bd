/*
 * Hover behaviour for a main menu button. Entering fades the caption in and opens the optional
 * drop list and back image; leaving reverses all three. When IsDisabled is set, both handlers do
 * nothing.
 */
using Ru.Mirefen.PingPongVR.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class MenuButton : MonoBehaviour
    {
        public bool IsDisabled;

        public Text CaptionText;

        public AnimatedVerticalLayout DropList;

        public UIBackImage UiBackImage;

        private FadingText captionTextFading;

        public void OnPointerEnter()
        {
            if (IsDisabled)
            {
                return;
            }

            captionTextFading.FadeIn();

            if (DropList != null)
            {
                DropList.Open();
            }

            if (UiBackImage != null)
            {
                UiBackImage.Open(1f);
            }
        }

        public void OnPointerExit()
        {
            if (IsDisabled)
            {
                return;
            }

            captionTextFading.FadeOut();

            if (DropList != null)
            {
                DropList.Close();
            }

            if (UiBackImage != null)
            {
                UiBackImage.Close(1f);
            }
        }

        void Start()
        {
            // The caption must carry a FadingText component. It starts fully faded out, so the
            // caption appears only on hover.
            captionTextFading = CaptionText.GetComponent<FadingText>();
            captionTextFading.InstantFadeOut();
        }
    }
}
