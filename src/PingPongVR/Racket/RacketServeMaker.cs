/*
 * Performs the bot's serve. It picks a random ServeInfo and solves for a launch velocity from its
 * ball position to its bounce position. A coroutine then pins the ball at the serve position while
 * RacketWaver moves the racket there and swings. When the swing finishes, the ball gets that
 * velocity, the racket heads back to BasePosition, and the BotServe event is raised. Ball-racket
 * collisions are ignored from the start of the serve until 0.1 s after release. Start must run
 * before MakeServe so the ball and bot settings are set.
 */
using System.Collections;
using System.Linq;
using Ru.Mirefen.PingPongVR.Ball;
using Ru.Mirefen.PingPongVR.Ball.EventQueue;
using Ru.Mirefen.ProjectileMotionPlugin;
using Ru.Mirefen.ProjectileMotionPlugin.Structs;
using Ru.Mirefen.Utility;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Ru.Mirefen.PingPongVR.Racket
{
    public class RacketServeMaker : MonoBehaviour
    {
        public Vector2 ForceRange = new Vector2(4, 6);
        public ServeInfo[] ServeVariations;
        public RacketAnimatorController AnimatorController;
        public bool DrawDebug;
        public TransformMover Mover;
        public RacketWaver Waver;
        public Vector3 BasePosition;

        private PingPongBall ball;
        private RacketBotSettings settings;
        private bool isServing;
        private Vector3 ballPosition;

        [System.Serializable]
        public struct ServeInfo
        {
            public Vector3 BallPosition;
            public Vector3 BouncePosition;
        }

        public void MakeServe()
        {
            var serveInfo = GetRandomServeInfo();
            var serveBallPosition = serveInfo.BallPosition;
            ballPosition = serveBallPosition;
            var bouncePosition = serveInfo.BouncePosition;

            // Solutions are searched across ForceRange in steps of 0.5, and the first valid one is
            // used.
            var anglesResults = AnglesFinder.FindRequiredAngle(serveBallPosition, bouncePosition, ForceRange, 0.5f);
            var positiveAngle = anglesResults.ToList().Find(x => x.IsValid);
            // Of the two rotations, the one with the lower peak is chosen, giving a flatter serve.
            // On a tie the second one wins.
            var rotation = positiveAngle.FirstRotation.MaximumHeight < positiveAngle.SecondRotation.MaximumHeight ?
                                            positiveAngle.FirstRotation : positiveAngle.SecondRotation;

            var serveVelocity = rotation.Velocity;

            StartCoroutine(MakeServeCoroutine(serveBallPosition, serveVelocity));
        }

        private IEnumerator MakeServeCoroutine(Vector3 position, Vector3 velocity)
        {
            isServing = true;
            LayerCollisionManager.BallRacketIgnore = true;
            // The wait uses real time, so the one-second pause before the serve is not stretched
            // by a lowered time scale.
            yield return new WaitForSecondsRealtime(1.0f);

            // While isServing is set, Update keeps resetting the ball to ballPosition, so it stays
            // put until the swing completes.
            ball.Position = position;
            Waver.MakeWaveInPosition(position, settings.MoveSpeed, () =>
            {
                // isServing is cleared before the velocity is applied, so Update stops pinning the
                // ball once it is launched.
                isServing = false;
                ball.SetVelocity(velocity);
                Mover.MoveTo(BasePosition, settings.MoveSpeed);
                BallEventsQueue.Instance.ProvokeEvent(BallEvent.BotServe);
                // Invoke counts scaled time, unlike the real-time waits above. Collisions come
                // back once the ball has had 0.1 s to leave the racket.
                Invoke("ApplyServeFinish", 0.1f);
            });
        }

        private void ApplyServeFinish()
        {
            LayerCollisionManager.BallRacketIgnore = false;
        }

        private void Start()
        {
            ball = PingPongBall.Instance;
            settings = GetComponent<RacketBotSettings>();
        }

        private void Update()
        {
            if (isServing)
            {
                ball.Position = ballPosition;
            }
        }

        private void OnDrawGizmos()
        {
            if (!DrawDebug)
            {
                return;
            }

            // Green spheres mark serve ball positions and red cubes mark bounce targets.
            foreach (var serveInfo in ServeVariations)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(serveInfo.BallPosition, 0.02f);
                Gizmos.color = Color.red;
                Gizmos.DrawCube(serveInfo.BouncePosition, Vector3.one * 0.01f);
            }
        }

        private ServeInfo GetRandomServeInfo()
        {
            // The integer Random.Range excludes the upper bound, so every index can be drawn. An
            // empty array makes the index access throw.
            var random = Random.Range(0, ServeVariations.Length);
            return ServeVariations[random];
        }
    }
}
