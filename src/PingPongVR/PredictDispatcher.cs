/*
 * Stores the latest trajectory prediction and the raycastable it hit, then notifies OnPredict
 * listeners. Awake publishes the component through Instance, so code can also read the last values
 * later without subscribing.
 */
using System;
using Ru.Mirefen.Utility.Math.Raycast;
using Ru.Mirefen.Utility.TrajectoryPredictor;
using UnityEngine;
using UnityEngine.Events;

namespace Ru.Mirefen.PingPongVR
{
    public class PredictDispatcher : MonoBehaviour
    {
        public static PredictDispatcher Instance { get; private set; }

        /// <summary>
        /// Not constructed in code. As a public serializable UnityEvent on a component, Unity's
        /// serialization provides it along with any listeners set in the Inspector.
        /// </summary>
        public PredictEvent OnPredict;
        public PredictResult LastPredictResult { get; private set; }
        public IRaycastable CollidedRaycastable { get; private set; }

        public void ProvokeEvent(PredictResult lastPredictPathResult, IRaycastable collidedRaycastable)
        {
            // Both properties are set before the invoke, so listeners that read them through
            // Instance see the new values.
            LastPredictResult = lastPredictPathResult;
            CollidedRaycastable = collidedRaycastable;
            OnPredict.Invoke(LastPredictResult, CollidedRaycastable);
        }

        private void Awake()
        {
            Instance = this;
        }

        [Serializable]
        public class PredictEvent : UnityEvent<PredictResult, IRaycastable>
        {
        }
    }
}
