/*
 * Casts one ray at several raycastables and keeps the nearest hit: the result holds whether any was
 * hit, the nearest one and its raycast result.
 */
using UnityEngine;

namespace Ru.Mirefen.Utility.Math.Raycast
{
    public static class RaycastTool
    {
        public struct RaycastArrayResult<T> where T : IRaycastable
        {
            public bool IsSucess;
            public RaycastResult RaycastResult;
            public T Nearest;
        }

        public static RaycastArrayResult<T> RaycastArray<T>(Ray ray, T[] raycastables) where T : IRaycastable
        {
            var result = new RaycastArrayResult<T>();
            foreach (var raycastable in raycastables)
            {
                var raycastResult = raycastable.Raycast(ray);
                // Of two hits the smaller Enter, the one nearer the ray origin, wins.
                if (raycastResult.IsIntersected &&
                    (!result.IsSucess || raycastResult.Enter < result.RaycastResult.Enter))
                {
                    result.IsSucess = true;
                    result.RaycastResult = raycastResult;
                    result.Nearest = raycastable;
                }
            }
            return result;
        }
    }
}
