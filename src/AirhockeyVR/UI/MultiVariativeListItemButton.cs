/*
 * Base class for buttons that cycle through the variants of a VariationsContainer on the same
 * object. Awake selects the variant whose metadata equals GetMetaData, which subclasses override
 * to report the current setting. Start draws that variant, and each click advances to the next
 * variant and redraws. Subclasses call the base OnClick first and then store the new variant's
 * metadata.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using AdvancedUI.Localization;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class MultiVariativeListItemButton : MonoBehaviour
    {
        public bool UseAsLocaleKey;

        protected VariationsContainer variationsContainer;
        protected Text text;
        protected Image icon;
        protected LocalizedText localizedText;

        protected virtual void Awake()
        {
            variationsContainer = GetComponent<VariationsContainer>();
            text = GetComponentInChildren<Text>();
            // GetComponentsInChildren includes this object's own Image, so it is filtered out to
            // get the child icon.
            icon = GetComponentsInChildren<Image>().FirstOrDefault(x => x.gameObject != gameObject);
            localizedText = GetComponentInChildren<LocalizedText>();
            GetComponent<Button>().onClick.AddListener(OnClick);
            variationsContainer.EstablishCurrentByMetaData(GetMetaData());
        }

        protected virtual void Start()
        {
            SetCurrentVariant();
        }

        protected virtual string GetMetaData()
        {
            return string.Empty;
        }

        protected virtual void OnClick()
        {
            variationsContainer.Next();
            SetCurrentVariant();
        }

        protected virtual void SetCurrentVariant()
        {
            if (UseAsLocaleKey)
            {
                // With UseAsLocaleKey set, the variant's Text is used as a localization key rather
                // than shown as is.
                localizedText.Key = variationsContainer.CurrentVariant.Text;
                localizedText.Revalidate(Settings.CurrentLanguage);
            }
            else
            {
                text.text = variationsContainer.CurrentVariant.Text;
            }
            icon.sprite = variationsContainer.CurrentVariant.Icon;
        }
    }
}
