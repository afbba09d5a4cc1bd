/*
 * Gives an object a sphere of RadiusValue around its world position for BoundsTool and draws it as
 * a gizmo while Debug is true.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class Radius : MonoBehaviour
    {   
        private BoundsTool.SphereBounds sphereBounds = new BoundsTool.SphereBounds();

        public float RadiusValue = 0.2f;
        public Color DebugColor = Color.magenta;
        public bool Debug = true;

        /// <summary>
        /// Returns the same shared instance on every read, refreshed with the current position and
        /// radius.
        /// </summary>
        public BoundsTool.SphereBounds SphereBounds
        {
            get
            {
                sphereBounds.Position = transform.position;
                sphereBounds.Radius = RadiusValue;
                return sphereBounds;
            } 
        }

        void OnDrawGizmos()
        {
            if (Debug)
                BoundsTool.DebugSphereBounds(SphereBounds, DebugColor);
        }
    }
}
