/*
 * Drives a single cursor whose image bar fills through a thirty-tick float tweener, raising OnFill
 * once the fill reaches full; Visibility shows or hides the whole GameObject and reports the
 * change to listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    /// <summary>
    /// That class single cursor for in game
    /// </summary>
    public class Cursor : MonoBehaviour {

        public System.Action<bool> OnVisibilityChange = delegate {};

        public static Cursor Instance {get;private set;}

        public Image Bar;

        public UnityEngine.Events.UnityEvent OnFill;

        public bool Visibility
        {
            get
            {
                return gameObject.activeSelf;
            }

            set
            {
                gameObject.SetActive(value);

                OnVisibilityChange(value);
            }
        }

        public bool IsFilled
        {
            get
            {
                // Fill counts as full within 0.001 of 1, so tiny float errors from tweening still
                // finish.
                return Math.Abs((Bar.fillAmount - 1)) < 0.001f;
            }
        }

        private ThirtyFPSFloatTweener floatTweener;

        public void StartFill(float fillSpeed)
        {
            // Tweens from the current fill, so a partly filled bar continues rather than
            // restarting; this needs Start to have created the tweener.
            floatTweener.Tween(Bar.fillAmount, 1, fillSpeed);
        }

        public void Reset()
        {
            floatTweener.Reset();

            Bar.fillAmount = 0;
        }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            Bar.fillAmount = 0;
            // Deactivates the GameObject, so the cursor starts hidden.
            Visibility = false;

            floatTweener = ThirtyFPSFloatTweener.CreateTweener();

            floatTweener.OnTick += OnTick;
        }

        private void OnTick(float amount)
        {
            Bar.fillAmount = amount;

            if (IsFilled)
            {
                OnFill.Invoke();
            }
        }
    }
}
