/*
 * Shows a value on a UI slider, tints the fill from a gradient at that value, and on each
 * ThirtyFPSTween tick keeps itself OffsetByHeight above the bot's transform.
 */
using Ru.Mirefen.AirhockeyVR;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.PingPongVR.Racket.Bot {
    public class BotEnergyIndicator : MonoBehaviour {
        public Transform BotTransform;
        public Slider Slider;
        public Image Fill;
        public Gradient FillColor;
        public float OffsetByHeight = 0.25f;

        public void SetValue(float value) {
            Slider.value = value;
            // Gradient.Evaluate reads its argument as a time from 0 to 1.
            Fill.color = FillColor.Evaluate(value);
        }

        void Start() {
            ThirtyFPSTween.Instance.OnTickWithoutParams += OnTick;
        }

        void OnTick() {
			this.transform.position = BotTransform.position + Vector3.up * OffsetByHeight;
        }
    }
}
