/*
 * Turns the zone's cached world bounds into named faces with inward normals at wake-up and draws
 * them as gizmos.
 */
using Ru.Mirefen.Utility;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Table
{
    public class TableBoundaryBoundsHandling : ZonedBehaviour
    {
        public BoundsTool.FacesStorage FacesStorage {get; private set;}
        protected override void Awake()
        {
            // Must come first, because it fills CashedGlobalBounds.
            base.Awake();
            FacesStorage = BoundsTool.BoundsToFacesWithNames(CashedGlobalBounds, BoundsTool.NormalDirection.Inside);
        }

        protected override void OnDrawGizmos()
        {
            base.OnDrawGizmos();
            if (FacesStorage != null)
                FacesStorage.DrawGizmo(Color.green, Color.red);
        }
    }
}
