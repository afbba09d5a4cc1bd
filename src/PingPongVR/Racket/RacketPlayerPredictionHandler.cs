/*
 * Links the ball's trajectory prediction to the player's serve animation. Each prediction that
 * ends on the bot wall highlights its end point and stores it. Start zeroes the animation's speed,
 * so it never plays on its own. Instead, every frame sets its time by hand from how close the ball
 * is to the stored point, and holds it at the first frame when there is no such prediction.
 */
using Ru.Mirefen.PingPongVR.Ball;
using Ru.Mirefen.ProjectileMotionPlugin.Structs;
using Ru.Mirefen.Utility;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket
{
    public class RacketPlayerPredictionHandler : MonoBehaviour
    {
        public Animation ServeAnimation;

        private TargetHighlighter targetHighlighter;
        private const string AnimationName = "RacketServeAnimation1";
        private bool hasPredict;
        private Vector3 predictPosition;

        private void Start()
        {
            targetHighlighter = TargetHighlighter.Instance;
            PingPongBall.Instance.Predictor.OnPredictMade.AddListener(OnPredictMade);
            ServeAnimation[AnimationName].speed = 0;
        }

        private void OnPredictMade(PredictResult predictResult)
        {
            if (predictResult.EndWithCollision)
            {
                // The end collider is the last recorded collision, at index BounceCount - 1, and
                // it must be a PingPongQuadRaycaster for the cast to succeed.
                var endColliderIndex = predictResult.BounceCount - 1;
                var endCollider = (PingPongQuadRaycaster)predictResult.Collisions[endColliderIndex];

                if (endCollider.Code.Equals(PingPongQuadRaycaster.RaycasterCode.BotWall))
                {
                    targetHighlighter.Open(predictResult.EndPosition, 0.5f);
                    Debug.Log(predictResult.EndTime);
                    hasPredict = true;
                    predictPosition = predictResult.EndPosition;
                }
                else
                {
                    // Any other end collider clears the stored prediction, so Update rewinds the
                    // animation.
                    hasPredict = false;
                }
            }
            else
            {
                hasPredict = false;
            }
        }

        private void Update()
        {
            if (hasPredict)
            {
                var distance = Vector3.Distance(PingPongBall.Instance.Position, predictPosition);
                // Remap takes distances 0–2 onto 0–0.5, so the time runs from 0 when the ball is 2
                // or more away to 0.5 when it arrives. For example, a distance of 1 gives 0.25.
                // The clamp stops farther distances from producing negative times.
                var value = distance.Remap(0, 2f, 0, 0.5f);
                ServeAnimation[AnimationName].time = Mathf.Clamp(0.5f - value, 0f, 0.5f);
            }
            else
            {
                // Without a prediction the animation rests at its start.
                ServeAnimation[AnimationName].time = 0;
            }
        }
    }
}
