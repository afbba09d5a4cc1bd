/*
 * A reusable yes/no dialog whose current question is identified by a label string chosen by the
 * caller. Listeners receive the dialog itself and use its label to tell which question was
 * answered. Show localizes the message, sets the label and reveals the dialog. A yes, no or
 * back-button press raises the matching event and then hides the dialog.
 */
using AdvancedUI.Localization;
using Ru.Mirefen.PingPongVR.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class MenuDialog : MonoBehaviour
    {
        [Serializable]
        public class MenuDialogEvent : UnityEngine.Events.UnityEvent<MenuDialog> { }

        public MenuDialogEvent OnYesClick;
        
        public MenuDialogEvent OnNoClick;

        public MenuDialogEvent OnCancel;

        public UnityEventHelpers.BoolEvent OnVisibilityChange;

        public string Label { get; private set; }
        
        public LocalizedText MessageLocalizedText;

        public Button YesButton;
        
        public Button NoButton;

        public UIBackImage BackImage;

        /// <summary>
        /// Visibility is the GameObject's active state. The setter acts only on a real change: it
        /// raises OnVisibilityChange and then animates the back image in or out.
        /// </summary>
        public bool Visibility
        {
            get
            {
                return gameObject.activeSelf;
            }
            private set
            {
                if (Visibility != value)
                {
                    gameObject.SetActive(value);
                    OnVisibilityChange.Invoke(value);
                    if (value)
                    {
                        BackImage.Open(1f);
                    }
                    else
                    {
                        BackImage.Close(1f);
                    }
                }
            }
        }

        public void ProvokeYesClickEvent()
        {
            // The event fires before the dialog hides, so listeners still see the label of the
            // dialog being answered.
            OnYesClick.Invoke(this);
            Visibility = false;
        }
        
        public void ProvokeNoClickEvent()
        {
            OnNoClick.Invoke(this);
            Visibility = false;
        }
        
        public void Show(string label, string messageKey, bool enableYesButton = true, bool enableNoButton = true)
        {
            MessageLocalizedText.Key = messageKey;
            // The key is revalidated against the current language right after it is set, so the
            // message matches this call.
            MessageLocalizedText.Revalidate(Settings.CurrentLanguage);

            Label = label;
            Visibility = true;

            YesButton.gameObject.SetActive(enableYesButton);
            NoButton.gameObject.SetActive(enableNoButton);
        }

        public void OnBackButton(OVRTouchpadSimpleHelper.BackButtonEventData eventData)
        {
            if (Visibility)
            {
                OnCancel.Invoke(this);
                Close();
                // Marking the event used lets other back-button handlers that check IsUsed skip
                // this press.
                eventData.IsUsed = true;
            }
        }

        void Close()
        {
            Visibility = false;
            Label = string.Empty;
        }

        void Start()
        {
            Visibility = false;
        }
    }
}
