/*
 * Moves its own transform in a straight line toward a destination at a set speed. It is advanced
 * by ThirtyFPSTween ticks, not by Update, and each tick reports the distance actually moved
 * through OnApplyPosition.
 */
using System;
using Ru.Mirefen.AirhockeyVR;
using UnityEngine;

namespace Ru.Mirefen.Utility
{
    public class TransformMover : MonoBehaviour
    {
        private Vector3 targetDestination;
        private Transform targetTransform;
        private Vector3 dir;
        private bool isMoving;

        public System.Action<float> OnApplyPosition = (distance) => { };

        public float TargetSpeed { get; set; }
        public float TargetSpeedMultiplier { get; set; }

        public float MoveTo(Vector3 destination, float speed)
        {
            isMoving = true;
            targetDestination = destination;
            TargetSpeed = speed;
            // The direction is fixed here from the current position, and later ticks keep moving
            // along it. MoveTo needs Start to have run, because targetTransform is set there.
            dir = (targetDestination - targetTransform.position).normalized;
            return TimeToReach(destination, speed);
        }

        public float TimeToReach(Vector3 destination, float speed)
        {
            var distToTarget = Vector3.Distance(destination, targetTransform.position);
            // Ignores TargetSpeedMultiplier. Example: 3 units at speed 1.5 gives 2 s, and a speed
            // of zero gives infinity.
            return distToTarget / speed;
        }

        private void ApplyPosition(float deltaTime)
        {
            var oldPos = targetTransform.position;
            var newPosition = oldPos + TargetSpeed * TargetSpeedMultiplier * deltaTime * dir;
            float deltaDistance;
            // A step that ends beyond the target along the direction has overshot. Example: 0.1
            // away with a 0.3 step lands 0.2 past, so the object snaps to the target, reports 0.1
            // and stops.
            if (Vector3.Dot(targetDestination - newPosition, dir) < 0f)
            {
                deltaDistance = Vector3.Distance(oldPos, targetDestination);
                targetTransform.position = targetDestination;
                isMoving = false;
            }
            else
            {
                deltaDistance = Vector3.Distance(oldPos, newPosition);
                targetTransform.position = newPosition;
            }

            OnApplyPosition(deltaDistance);
        }

        private void Start()
        {
            targetTransform = GetComponent<Transform>();
            // Overwrites any multiplier set before Start.
            TargetSpeedMultiplier = 1;
            ThirtyFPSTween.Instance.OnTickWithDeltaTime += OnUpdate;
        }

        private void OnUpdate(float deltaTime)
        {
            if (!isMoving)
            {
                return;
            }

            ApplyPosition(deltaTime);
        }
    }
}
