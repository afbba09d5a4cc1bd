/*
 * Makes the object's quad raycastable: the engine's Quad, a unit square in the local XY plane
 * scaled by the transform and facing the object's back. Awake reads the quad from the transform
 * into a Rect3D; a quad moved later keeps its old place until Awake runs again. Raycast tells where
 * a ray meets the quad and ClosestPoint clamps a point onto it.
 */
using UnityEngine;

namespace Ru.Mirefen.Utility.Math.Raycast
{
    public class QuadRaycaster : MonoBehaviour, IRaycastable
    {
        private Rect3D rect;

        public Vector3 SurfaceNormal
        {
            get { return rect.SurfaceNormal; }
            set { rect.SurfaceNormal = value; }
        }

        public RaycastResult Raycast(Ray ray)
        {
            return rect.Raycast(ray);
        }

        public Vector3 ClosestPoint(Vector3 point)
        {
            return rect.ClosestPoint(point);
        }

        protected virtual void Awake()
        {
            var scale = transform.lossyScale;
            rect = new Rect3D
            {
                Position = transform.position,
                Rotation = transform.rotation,
                Size = new Vector2(scale.x, scale.y)
            };
            rect.Recalculate();
        }
    }
}
