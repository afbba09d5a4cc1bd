/*
 * Fades the attached UI Image's alpha in or out, and hides it instantly when it awakes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.PingPongVR.UI
{
    public class UIBackImage : MonoBehaviour
    {
        private Image targetImage;

        public void Open(float speed = 0f)
        {
            // The true argument makes the fade ignore Time.timeScale; a speed of 0 applies the
            // alpha at once.
            targetImage.CrossFadeAlpha(1f, speed, true);
        }

        public void Close(float speed = 0f)
        {
            targetImage.CrossFadeAlpha(0f, speed, true);
        }

        private void Awake()
        {
            targetImage = GetComponent<Image>();
            Close(0f);
        }
    }
}
