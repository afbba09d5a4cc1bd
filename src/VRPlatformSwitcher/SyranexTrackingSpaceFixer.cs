/*
 * Each LateUpdate, after Update changes, copies the target's local rotation onto this transform;
 * it does nothing without a target.
 */
using UnityEngine;

namespace Ru.Mirefen.VRPlatformSwitcher
{
    public class SyranexTrackingSpaceFixer : MonoBehaviour
    {
        public Transform Target;

        private void LateUpdate()
        {
            if (Target == null)
            {
                return;
            }

            transform.localRotation = Target.localRotation;
        }
    }
}
