// Stand-in for DOTween's transform shortcuts: DOPath starts a tween that moves the transform from
// where it stands through the waypoints.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Moves the transform through the path over duration seconds (or at duration units per
        /// second once SetSpeedBased is called). Every path here is a full 3D path, and the gizmo
        /// colour has nothing to draw on.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, Color? gizmoColor = null)
        {
            var tween = new Tweener(target, path, duration, pathType);
            DOTween.Add(tween);
            return tween;
        }
    }
}
