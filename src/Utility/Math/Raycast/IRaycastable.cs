/*
 * Contract for a surface that has a settable normal and tests a ray against itself, returning a
 * RaycastResult.
 */
using UnityEngine;

namespace Ru.Mirefen.Utility.Math.Raycast
{
    public interface IRaycastable
    {
        Vector3 SurfaceNormal { get; set; }

        RaycastResult Raycast(Ray ray);
    }
}
