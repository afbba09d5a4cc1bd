/*
 * Box helpers for the Utility behaviours. LocalBoundsToGlobal, DebugBounds and the sphere helpers
 * come from the air hockey BoundsTool this class extends; added here are the gizmo switch a
 * behaviour keeps (DebugInfo) and the split of a box into its six named faces with normals
 * pointing into or out of the box (FacesStorage).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ru.Mirefen.Utility
{
    public class BoundsTool : AirhockeyVR.BoundsTool
    {
        [Serializable]
        public struct DebugInfo
        {
            public bool Debug;
            public Color DebugColor;
        }

        public enum NormalDirection
        {
            Inside,
            Outside
        }

        public class FacesStorage
        {
            private const float NormalGizmoLength = 0.2f;

            private readonly Dictionary<string, Face> faces = new Dictionary<string, Face>();

            private struct Face
            {
                public Vector3 Center;
                public Vector3 Size;
                public Vector3 Normal;
            }

            internal FacesStorage(Bounds bounds, NormalDirection normalDirection)
            {
                var size = bounds.size;
                // Each face is the box flattened along its outward axis. Example: a box centred at
                // the origin with size (2,1,4) has its Top face at (0,0.5,0), size (2,0,4), normal
                // down when the normals point inside.
                AddFace("Right", bounds, Vector3.right, new Vector3(0f, size.y, size.z), normalDirection);
                AddFace("Left", bounds, Vector3.left, new Vector3(0f, size.y, size.z), normalDirection);
                AddFace("Top", bounds, Vector3.up, new Vector3(size.x, 0f, size.z), normalDirection);
                AddFace("Bottom", bounds, Vector3.down, new Vector3(size.x, 0f, size.z), normalDirection);
                AddFace("Front", bounds, Vector3.forward, new Vector3(size.x, size.y, 0f), normalDirection);
                AddFace("Back", bounds, -Vector3.forward, new Vector3(size.x, size.y, 0f), normalDirection);
            }

            public void DrawGizmo(Color faceColor, Color normalColor)
            {
                foreach (var face in faces.Values)
                {
                    Gizmos.color = faceColor;
                    Gizmos.DrawWireCube(face.Center, face.Size);
                    Gizmos.color = normalColor;
                    Gizmos.DrawLine(face.Center, face.Center + face.Normal * NormalGizmoLength);
                }
            }

            private void AddFace(string name, Bounds bounds, Vector3 outward, Vector3 faceSize, NormalDirection normalDirection)
            {
                faces.Add(name, new Face
                {
                    Center = bounds.center + Vector3.Scale(outward, bounds.extents),
                    Size = faceSize,
                    Normal = normalDirection == NormalDirection.Inside ? -outward : outward
                });
            }
        }

        public static FacesStorage BoundsToFacesWithNames(Bounds bounds, NormalDirection normalDirection)
        {
            return new FacesStorage(bounds, normalDirection);
        }
    }
}
