/*
 * Sets a fullscreen resolution at Start, 1280 by 720 unless changed in the Inspector.
 */
using UnityEngine;

namespace Ru.Mirefen.VRPlatformSwitcher
{
    public class CardboardResolutionSetter : MonoBehaviour
    {
        public int Width = 1280;
        public int Height = 720;

        private void Start()
        {
            Screen.SetResolution(Width, Height, true);
        }
    }
}
