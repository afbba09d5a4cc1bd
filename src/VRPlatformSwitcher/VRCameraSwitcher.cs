/*
 * Adds a lazily found singleton: the first Instance read searches the scene and caches the result,
 * and it searches again while the result is null.
 */
using UnityEngine;

namespace Ru.Mirefen.VRPlatformSwitcher
{
    public class VRCameraSwitcher : VRCameraSwitcherSetupLayer
    {
        private static VRCameraSwitcher instance;
        
        public static VRCameraSwitcher Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<VRCameraSwitcher>();
                }
                return instance;
            }
        }
    }
}
