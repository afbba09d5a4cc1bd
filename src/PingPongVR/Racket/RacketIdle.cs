/*
 * Moves the racket between an idle pose and a base pose by tweening one value from 0 to 1 or back.
 * MakeReady runs it toward the base pose and ToIdle runs it back to idle. Each tick places the
 * transform between the two poses. Start creates the tweener, so it must run before either call.
 */
using Ru.Mirefen.Utility.Tweeners;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket
{
    public class RacketIdle : MonoBehaviour
    {
        public Vector3 IdlePosition;
        public Vector3 IdleRotation;
        public Vector3 BasePosition;
        public Vector3 BaseRotation;
        public float Speed = 1.0f;

        private CommonFloatTweener floatTweener;
        private Transform targetTransform;

        public void MakeReady()
        {
            floatTweener.Tween(0, 1, Speed);
        }

        public void ToIdle()
        {
            floatTweener.Tween(1, 0, Speed);
        }

        private void Start()
        {
            floatTweener = CommonFloatTweener.CreateTweener();
            floatTweener.OnTick += OnTick;
            targetTransform = GetComponent<Transform>();
        }

        private void OnTick(float value)
        {
            // A value of 0 gives the idle pose and 1 gives the base pose, so 0.5 lands halfway.
            // Rotation is blended as raw Euler components, so going from 0 to 350 degrees sweeps
            // the long way around.
            var nextPosition = Vector3.Lerp(IdlePosition, BasePosition, value);
            var nextRotation = Vector3.Lerp(IdleRotation, BaseRotation, value);

            targetTransform.position = nextPosition;
            targetTransform.rotation = Quaternion.Euler(nextRotation);
        }
    }
}
