/*
 * Predicts the ball's flight until its second bounce against the table raycasters cached at Start.
 * The same rigidbody state produces a single path result and an array result, which are published
 * through two UnityEvents. When RenderWay is set, the paths are drawn; otherwise the drawing is
 * cleared. A prediction runs right away on collision exit or trigger enter, and two physics steps
 * after ProvokePredict.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ru.Mirefen.ProjectileMotionPlugin;
using Ru.Mirefen.ProjectileMotionPlugin.Structs;
using Ru.Mirefen.Utility.Math.Raycast;
using UnityEngine;
using UnityEngine.Events;

namespace Ru.Mirefen.PingPongVR.Ball
{
    public class PingPongBallPredictor : MonoBehaviour
    {
        /// <summary>
        /// Listeners receive the single-path prediction made from the current rigidbody position
        /// and velocity.
        /// </summary>
        public OnPredictMadeEvent OnPredictMade = new OnPredictMadeEvent();
        public OnPredictArrayMadeEvent OnPredictArrayMade = new OnPredictArrayMadeEvent();

        public bool RenderWay;

        private Rigidbody targetRigidBody;
        private IRaycastable[] raycasters;
        private PredictorLineRenderer predictorLineRender;

        public void ProvokePredict()
        {
            // Waiting two WaitForFixedUpdate steps means the prediction reads the rigidbody only
            // after a newly set velocity has gone through physics.
            DoMakePredict(2);
        }

        private void OnCollisionExit(Collision collision)
        {
            DoMakePredict();
        }

        private void OnTriggerEnter(Collider other)
        {
            DoMakePredict();
        }


        private void DoMakePredict(int inFrames = 0)
        {
            // With 0 frames the coroutine never yields, so MakePredict runs at once inside
            // StartCoroutine.
            StartCoroutine(MakePredictRoutine(inFrames));
        }


        private IEnumerator MakePredictRoutine(int inFrames)
        {
            for (int i = 0; i < inFrames; i++)
            {
                yield return new WaitForFixedUpdate();
            }

            MakePredict();
        }

        private void MakePredict()
        {
            // Both calls use the same position, velocity, raycasters and bounce count of 2. The
            // two outputs therefore describe the same flight.
            var result = ProjectilePredictor.PredictWithEndOnBounce(targetRigidBody.position,
                targetRigidBody.velocity,
                raycasters, constBounceCount: 2);
            var resultByArray = ProjectilePredictor.PredictWithEndOnBounceWithResultAsArray(
                targetRigidBody.position,
                targetRigidBody.velocity,
                raycasters, constBounceCount: 2);

            OnPredictMade.Invoke(result);
            OnPredictArrayMade.Invoke(resultByArray);


            if (RenderWay)
            {
                // The single path is shifted 0.025 along x before drawing; the array paths are
                // drawn as they are. The shift affects only the drawing, not the published
                // results.
                var targets = new List<Vector3[]>
                {
                    result.WayPoints.Select(x => x + new Vector3(0.025f, 0, 0)).ToArray()
                };

                targets.AddRange(resultByArray.Select(x => x.WayPoints).ToArray());

                predictorLineRender.Render(targets);
            }
            else
            {
                predictorLineRender.Clear();
            }
        }

        private void Awake()
        {
            targetRigidBody = GetComponent<Rigidbody>();
        }

        // Use this for initialization
        private void Start()
        {
            // The raycasters are copied once. Raycasters registered in the storage later are not
            // used by predictions.
            raycasters = QuadRaycasterStorage.Instance.AllRaycasters.Cast<IRaycastable>().ToArray();
            predictorLineRender = PredictorLineRenderer.Instance;
        }

        public class OnPredictMadeEvent : UnityEvent<PredictResult>
        {
        }

        public class OnPredictArrayMadeEvent : UnityEvent<PredictResult[]>
        {
        }
    }
}
