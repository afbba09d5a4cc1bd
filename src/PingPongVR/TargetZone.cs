/*
 * Picks random target points inside a zone's cached world bounds, keeping the height at the
 * bounds' center. One picker pushes X toward the left or right edge; the other narrows and shifts
 * the X band. Both draw Z across the full depth. Awake picks a first point so TargetPosition is
 * set from the start.
 */
using Ru.Mirefen.Utility;

using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
    public class TargetZone : ZonedBehaviour
    {
        public Vector3 TargetPosition { get; private set; }
        public float Scale = 1f;

        private Vector3 dir = Vector3.right;

        /// <summary>
        /// changeToEdge sets how far in from each edge X may land, as a fraction of the half-width;
        /// 1 allows the whole width.
        /// </summary>
        public void ApplyRandomPosition(float changeToEdge = 1f)
        {
            float randomX = RandomFromRangeWithOffsetToEdge(
                    -CashedGlobalBounds.extents.x * Scale,
                    CashedGlobalBounds.extents.x * Scale,
                    changeToEdge);

            float randomZ = Random.Range(-CashedGlobalBounds.extents.z * Scale,
                                                  CashedGlobalBounds.extents.z * Scale);

            TargetPosition = CashedGlobalBounds.center + new Vector3(randomX, 0f, randomZ);
        }

        public void ApplyRandomPositionWithSideOffset(float sideOffset = 0f, float widthPercentage = 1f)
        {
            float scale = 1f;
            float minX = -CashedGlobalBounds.extents.x * scale;
            float maxX = CashedGlobalBounds.extents.x * scale;

            float width = maxX - minX;

            // Example: extents.x 1 and widthPercentage 0.5 give width 2, offset 0.5 and band
            // -0.5..0.5. A sideOffset of 1 moves the band to 0..1, and -1 moves it to -1..0. The
            // Scale field is not applied here.
            float offset = (width - (width * widthPercentage)) / 2f;

            minX += offset;
            maxX -= offset;

            minX += offset * sideOffset;
            maxX += offset * sideOffset;

            float randomX = Random.Range(minX, maxX);
            float randomZ = Random.Range(-CashedGlobalBounds.extents.z * scale,
                                                  CashedGlobalBounds.extents.z * scale);

            TargetPosition = CashedGlobalBounds.center + new Vector3(randomX, 0f, randomZ);
        }

        protected override void OnDrawGizmos()
        {
            base.OnDrawGizmos();

            if (Debug.Debug)
            {
                Gizmos.DrawSphere(TargetPosition, 0.05f);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            ApplyRandomPosition();

            RandomFromRangeWithOffsetToEdge(40f, 15f, 1f);
        }

        private float RandomFromRangeWithOffsetToEdge(float a, float b, float offsetPercent)
        {
            float min = Mathf.Min(a, b);
            float max = Mathf.Max(a, b);

            float center = min + ((max - min) / 2f);

            float offset = (center - min) * offsetPercent;

            float zoneMin = min;
            float edgeMin = min + offset;

            float zoneMax = max - offset;
            float edgeMax = max;

            // Random.Range with ints excludes the upper bound, so this draws 1 or 2 and picks the
            // low or high band with even odds. Example: -1..1 with offsetPercent 0.5 yields a
            // value in -1..-0.5 or in 0.5..1.
            bool isSignRigth = Random.Range(1, 3) % 2 == 0;

            float randomValue = isSignRigth ? Random.Range(zoneMin, edgeMin)
                                            : Random.Range(zoneMax, edgeMax);

            return randomValue;
        }
    }
}
