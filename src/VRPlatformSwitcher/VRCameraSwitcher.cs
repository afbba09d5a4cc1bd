using UnityEngine;

namespace Ru.Mirefen.VRPlatformSwitcher
{
    public class VRCameraSwitcher : VRCameraSwitcherSetupLayer
    {
        private static VRCameraSwitcher instance;
        
        public static VRCameraSwitcher Instance
        {
            get { return instance ?? (instance = FindObjectOfType<VRCameraSwitcher>()); }
        }
    }
}
