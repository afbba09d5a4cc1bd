/*
 * While Activate is set, places the racket each frame where the gaze ray hits the player wall
 * quad, facing against the hit normal, plus an offset that eases toward Offset or zero depending
 * on UseOffset. GazeRay and RaycastResult stay public, so other components such as the serve maker
 * reuse this frame's ray.
 */
using Ru.Mirefen.Utility.Math.Raycast;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket {
	public class PlayerMover : MonoBehaviour { 
		private Transform racketTransform;
        private Transform gazeTransform;
        private QuadRaycaster playerWallRaycaster;
        private Vector3 currentOffset;

		public bool Activate;
		public Vector3 Offset;
		public Ray GazeRay;
		public RaycastResult RaycastResult;
		public bool UseOffset = false;

		private void MakeRaycast() {
			GazeRay.origin = gazeTransform.position;
			GazeRay.direction = gazeTransform.forward;
			RaycastResult = playerWallRaycaster.Raycast( GazeRay );
		}

		private void ApplyPosition() {
			if (RaycastResult.IsIntersected) {
				// Enter is taken as a distance along the ray, which holds because
				// Transform.forward is unit length.
				Vector3 position = GazeRay.origin + GazeRay.direction * RaycastResult.Enter + currentOffset;
				racketTransform.position = position;
				// When the ray misses, nothing is assigned and the racket keeps its last pose.
				racketTransform.rotation = Quaternion.LookRotation(-RaycastResult.Normal, racketTransform.up);
			} else {

            }
		}

        private void SetOffset() {
            // The factor 5 * deltaTime closes about 8% of the remaining gap per frame at 60 fps,
            // so toggling UseOffset eases the racket over instead of jumping.
            currentOffset = Vector3.Lerp(currentOffset, UseOffset ? Offset : Vector3.zero, 5f * Time.deltaTime);
        }

        private void Start() {
			gazeTransform = PingPongCamera.Instance.GazeTransformHolder.GazeTransform;
            racketTransform = GetComponent<Transform>();
			playerWallRaycaster = QuadRaycasterStorage.Instance.PlayerWallRaycaster;
			GazeRay = new Ray();
		}

        private void Update() {
			if ( !Activate ) { return; }
			MakeRaycast();
			ApplyPosition();
            SetOffset();
        }
	}
}
