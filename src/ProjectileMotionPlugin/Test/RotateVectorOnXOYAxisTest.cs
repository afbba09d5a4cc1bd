/*
 * Each frame, also in the editor, logs the length of a target's position and of its rotated copy,
 * the Unity angle between them and the helper's own angle, so the two angles can be compared.
 */
using Ru.Mirefen.ProjectileMotionPlugin;
using UnityEngine;

namespace Ru.Mirefen.ProjectileMotionPlugin.Test
{
    [ExecuteInEditMode]
    public class RotateVectorOnXOYAxisTest : MonoBehaviour
    {
        public Transform Target;
        public Transform Rotated;

        void Update()
        {
            var v = Target.position;
            var w = ProjectileMotionHelper.RotateVectorOnXOYAxis(v);

            Rotated.transform.position = w;
            var a = Vector3.Angle(v, w);

            var a2 = ProjectileMotionHelper.AngleBeetweenTargetAndProjectedOnXOYAxis(v, w);
            Debug.Log(v.magnitude + " " + w.magnitude + " " + a + " " + a2);
        }
    }
}
