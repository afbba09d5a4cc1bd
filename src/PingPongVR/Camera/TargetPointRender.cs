/*
 * Places a marker where the gaze ray hits one of two quads, colouring it green for the inner quad
 * and red when only the outer quad is hit. The gaze transform comes from the camera singleton in
 * Start, and a ray is cast each frame while Render is set. The inner raycaster is tried first, so
 * it wins where the two quads overlap. When neither quad is hit, the marker keeps its last
 * position and colour.
 */
using Ru.Mirefen.Utility.Math.Raycast;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Camera {
    public class TargetPointRender : MonoBehaviour {
        private Transform gazeTransform;
        [SerializeField] private QuadRaycaster innerRaycaster;
        [SerializeField] private QuadRaycaster outterRaycaster;

        private Material targetImageMaterial;

        public static TargetPointRender Instance { get; private set; }

        public bool Render {
            get;
            set;
        }

        private void Awake() {
            Instance = this;
        }

        private void Start() {
            gazeTransform = PingPongCamera.Instance.GazeTransformHolder.GazeTransform;
            // Reading .material gives this renderer its own material instance, so colour changes
            // affect only this marker.
            targetImageMaterial = GetComponent<Renderer>().material;
        }

        private void Update() {
            if (!Render) {
                return;
            }

            Ray ray = new Ray(gazeTransform.position, gazeTransform.forward.normalized);
            RaycastResult result = innerRaycaster.Raycast(ray);

            if (result.IsIntersected) {
                transform.position = gazeTransform.position + gazeTransform.forward * result.Enter;
                SetGreenColor();
            } else {
                result = outterRaycaster.Raycast(ray);

                if (result.IsIntersected) {
                    transform.position = gazeTransform.position + gazeTransform.forward * result.Enter;
                    SetRedColor();
                }
            }
        }

        private void SetImageColor(Color color) {
            targetImageMaterial.SetColor("_Color", color);
        }

        private void SetGreenColor() {
            SetImageColor(Color.green);
        }

        private void SetRedColor() {
            SetImageColor(Color.red);
        }
    }
}
