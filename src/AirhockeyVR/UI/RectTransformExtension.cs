/*
 * Size helpers for RectTransform: GetHeight is the height of its rect in local units.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public static class RectTransformExtension
    {
        public static float GetHeight(this RectTransform rectTransform)
        {
            return rectTransform.rect.height;
        }
    }
}
