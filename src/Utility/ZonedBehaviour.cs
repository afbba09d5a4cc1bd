/*
 * Keeps a box zone set in local space, converts it to world space once at Awake and clamps
 * positions into it. The cached box does not follow later moves until CashGlobalBounds runs again.
 */
using UnityEngine;
using System;

namespace Ru.Mirefen.Utility
{
    public class ZonedBehaviour : MonoBehaviour
    {
        public Bounds TargetBounds;
        public Bounds CashedGlobalBounds {get; private set;}
        public BoundsTool.DebugInfo Debug;
        private bool isCashed;

        public void CashGlobalBounds()
        {
            CashedGlobalBounds = BoundsTool.LocalBoundsToGlobal(TargetBounds, transform);
            isCashed = true;
        }

        public Vector3 ClampPosition(Vector3 toClamp)
        {
            if (CashedGlobalBounds.Contains(toClamp))
            {
                return toClamp;
            }
            // Points outside the box go to its nearest surface point: a box centred at the origin
            // with size 2 maps (3,0,0) to (1,0,0).
            return CashedGlobalBounds.ClosestPoint(toClamp);
        }

        protected virtual void Awake()
        {
            CashGlobalBounds();
        }
         protected virtual void OnDrawGizmos()
        {
            if (Debug.Debug)
            {
                // Before caching, for example in edit mode, the local bounds are drawn with the
                // transform.
                if (isCashed)
                    Utility.BoundsTool.DebugBounds(CashedGlobalBounds, Debug.DebugColor);
                else
                    Utility.BoundsTool.DebugBounds(TargetBounds, Debug.DebugColor, transform);
            }
        }
    }
}
