/*
 * Moves the racket to a point and plays its hit animation so that the swing's peak, AnimationPick
 * seconds into the hit, lines up with arrival. The timing runs in a coroutine using real-time
 * waits. onFinish runs once both the move and the peak have passed, which takes the larger of the
 * travel time and 0.5 s. Starting a new wave stops any wave already running.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
using Ru.Mirefen.Utility;

namespace Ru.Mirefen.PingPongVR.Racket
{
    [RequireComponent(typeof(RacketAnimatorController))]
    [RequireComponent(typeof(TransformMover))]
    public class RacketWaver : MonoBehaviour
    {
        private RacketAnimatorController animatorController;
        private TransformMover mover;
        private const float AnimationPick = 0.5f;

        public bool IsWaving { get; private set; }

        public void Stop()
        {
            // A stopped wave never reaches its onFinish.
            StopAllCoroutines();
        }

        public void MakeWaveInPosition(Vector3 position, float moveSpeed, System.Action onFinish = null)
        {
            Stop();
            StartCoroutine(WaveRoutine(position, moveSpeed, onFinish));
        }

        private IEnumerator WaveRoutine(Vector3 position, float moveSpeed, System.Action onFinish = null)
        {
            IsWaving = true;
            var timeToReach = mover.TimeToReach(position, moveSpeed);

            // Long move: start moving at once and start the hit 0.5 s before arrival. For example,
            // 1.2 s to reach waits 0.7 s, hits, then waits 0.5 s.
            if (timeToReach > AnimationPick)
            {
                var delta = timeToReach - AnimationPick;
                mover.MoveTo(position, moveSpeed);
                yield return new WaitForSecondsRealtime(delta);
                animatorController.MakeHit();
                yield return new WaitForSecondsRealtime(AnimationPick);
            }
            else
            {
                // Short move: start the hit first and delay the move so both end together. For
                // example, 0.2 s to reach waits 0.3 s, moves, then waits 0.2 s.
                var delta = AnimationPick - timeToReach;
                animatorController.MakeHit();
                yield return new WaitForSecondsRealtime(delta);
                mover.MoveTo(position, moveSpeed);
                yield return new WaitForSecondsRealtime(timeToReach);
            }

            if (onFinish != null)
            {
                onFinish();
            }

            IsWaving = false;
        }

        private void Start()
        {
            animatorController = GetComponent<RacketAnimatorController>();
            mover = GetComponent<TransformMover>();
        }
    }
}
