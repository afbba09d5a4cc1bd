/*
 * Scrolls a ScrollRect by where the user looks inside a LookScrollViewport and moves an optional
 * indicator to match. Only frames with LookHeight outside the ±0.25 dead zone scroll.
 */
using Ru.Mirefen.PingPongVR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI.LookScroll
{
    public class LookScrollView : MonoBehaviour
    {
        public ScrollRect TargetScrollRect;
        public RectTransform Indicator;
        public LookScrollViewport LookScrollViewport;

        private void Update()
        {
            if (Mathf.Abs(LookScrollViewport.LookHeight) > 0.25f)
            {
                var newValue = LookScrollViewport.LookHeight * Time.deltaTime;
                var probablyNewPosition = TargetScrollRect.verticalNormalizedPosition + newValue;
                // E.g. LookHeight 0.5 at deltaTime 0.02 adds 0.01 to the normalized position,
                // which is then clamped to [0,1].
                var newPosition = Mathf.Clamp01(probablyNewPosition);
                
                TargetScrollRect.verticalNormalizedPosition = newPosition;
                UpdateIndicator();
            }
        }

        private void UpdateIndicator()
        {
            if (Indicator != null)
            {
                float indicatorMaxY = 11.25f;
                Vector2 indicatorPos = Indicator.anchoredPosition;
                float halfRectHeight = LookScrollViewport.RectHeight / 2;
                float minY = -halfRectHeight;
                float maxY = halfRectHeight;
                // Maps position 0..1 onto the viewport height inset by 11.25 at each end, then
                // subtracts half the viewport's anchored y. E.g. RectHeight 100 gives −38.75 to
                // 38.75 before that offset.
                indicatorPos.y = Mathf.Lerp(minY + indicatorMaxY, maxY - indicatorMaxY, TargetScrollRect.verticalNormalizedPosition) -
                                 LookScrollViewport.GetComponent<RectTransform>().anchoredPosition.y / 2;
                Indicator.anchoredPosition = indicatorPos;
            }
        }
    }
}
