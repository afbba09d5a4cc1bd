/*
 * Makes an object wander on a horizontal disk around the spot where it stood when it started or
 * was re-enabled, heading toward random points and turning smoothly toward each one. Movement is
 * driven by the ThirtyFPSTween tick event rather than Update, and the supplied delta time scales
 * each step. A new destination is picked on arrival or after a fixed real-time interval.
 */
using Ru.Mirefen.AirhockeyVR;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Environment {
    public class Butterfly : MonoBehaviour {
        public float Radius = 5f;
        public float Speed = 1f;
        [Range(0f, 1f)]
        public float RotationLerp = 0.005f;
        public float ChangeDirectionInTime = 4f;
        private Vector3 startPosition;
        private Vector3 destination;

        private Transform targetTransform;

        private float lastRotationTime;

        private void Awake() {
            targetTransform = GetComponent<Transform>();
        }

        private void Start() {
            startPosition = targetTransform.position;
            destination = GenerateDestination();

            targetTransform.rotation = Quaternion.LookRotation(destination - startPosition);
            ThirtyFPSTween.Instance.OnTickWithDeltaTime += Move;
        }

        private void OnEnable() {
            startPosition = targetTransform.position;
            destination = GenerateDestination();

            targetTransform.rotation = Quaternion.LookRotation(destination - startPosition);
        }

        private void Move(float deltaTime) {
            // The tick keeps calling after the component is disabled (parked), so it stays still.
            if (!enabled) {
                return;
            }
            Vector3 directionToDestination = destination - targetTransform.position;
            targetTransform.position += directionToDestination.normalized * deltaTime * Speed;

            // Unscaled time keeps the retarget interval independent of the time scale, and coming
            // within 0.1 units counts as arriving.
            if (Vector3.Distance(transform.position, destination) < 0.1f || Time.unscaledTime - lastRotationTime > ChangeDirectionInTime) {
                destination = GenerateDestination();
                lastRotationTime = Time.unscaledTime;
            }

            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(destination - targetTransform.position), RotationLerp);
        }

        private Vector3 GenerateDestination() {
            // Scaling insideUnitCircle by Radius and mapping it onto XZ keeps the height
            // unchanged; for example, (0.5, -0.2) with Radius 5 gives startPosition + (2.5, 0,
            // -1).
            Vector2 random = Random.insideUnitCircle * Radius;
            Vector3 random3d = new Vector3(random.x, 0, random.y);
            return startPosition + random3d;
        }

        private void OnDrawGizmos() {
            Gizmos.DrawWireSphere(Application.isPlaying ? startPosition : transform.position, Radius);
            Gizmos.DrawWireCube(destination, Vector3.one * 0.25f);
        }
    }
}
