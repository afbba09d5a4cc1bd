/*
 * Aims a body at a finish point and previews its flight in the editor. While not playing, each
 * frame asks the angle finder for the angles that reach the finish with the set force. It turns
 * the first rotation into a velocity, predicts a path that may bounce off the rectangles up to
 * BounceCount times, and draws it. In play mode a button handler gives the body that velocity, and
 * Start puts the body to sleep so it waits for the launch.
 */
using Ru.Mirefen.Utility.Math;
using Ru.Mirefen.ProjectileMotionPlugin;
using Ru.Mirefen.ProjectileMotionPlugin.Structs;
using UnityEngine;
using Ru.Mirefen.Utility.Math.Raycast;
using System.Linq;

namespace Ru.Mirefen.ProjectileMotionPlugin.Test
{
    [ExecuteInEditMode]
    public class Test : MonoBehaviour 
    {
        public Transform FinishPoint;
        public AnglesResultRenderer AnglesResultRenderer;

        public Rigidbody TargetBody;
        public Transform ProjectileTransform;

        public Rect3D[] Rects;
        [Range(0, 10)]
        public int BounceCount;

        public float ForceFactor = 1f;
        public float PredictTime = 3f;
        public float DeltaTime = 0.033333335f;

        public Vector2 ForceFactorRange = new Vector2(0, 3);
        public float ForceFactorDelta = 0.25f;

        public Vector2 MaxHeightRange = new Vector2(0.25f, 2);

        public float SphereRadius = 0.02f;

        public void ClickOnButton()
        {
            var res = AnglesFinder.FindRequiredAngle(TargetBody.position, FinishPoint.position, ForceFactor);

            if (res.IsValid)
            {
                var velocity = ProjectileMotionHelper.Calculate3DVelocity(res.FirstRotation.Angles, ForceFactor);
                TargetBody.velocity = velocity;
            }
        }

        void Start()
        {
            TargetBody.Sleep();
        }

        void Update()
        {
            // The preview runs only in edit mode; during play the body moves under physics
            // instead.
            if (Application.isPlaying) return;

            var res = AnglesFinder.FindRequiredAngle(TargetBody.position, FinishPoint.position, ForceFactor);

            if (res.IsValid)
            {
                foreach (var rect in Rects)
                {
                    // Rectangles are recalculated before the prediction so bounces use their
                    // current placement.
                    rect.Recalculate();
                }

                var velocity = ProjectileMotionHelper.Calculate3DVelocity(res.FirstRotation.Angles, ForceFactor);
        
                var res2 = ProjectilePredictor.PredictWithEndOnBounce(TargetBody.position, velocity, Rects.Cast<IRaycastable>().ToArray(),
                                                         PredictTime, DeltaTime, BounceCount);

                AnglesResultRenderer.Render(res2.WayPoints);
            }
        }

        private void OnDrawGizmos()
        {
            foreach (var rect in Rects)
            {
                rect.Recalculate();
                rect.DrawGizmo();
            }
        }
    }
}
