/*
 * Exposes the camera component and its gaze transform holder through a static Instance set in
 * Awake.
 */
using Ru.Mirefen.Utility;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
    public class PingPongCamera : MonoBehaviour
    {
        /// <summary>
        /// The setter is public, so other code can replace the instance.
        /// </summary>
        public static PingPongCamera Instance { get; set; }
        public GazeTransformHolder GazeTransformHolder;

        private void Awake()
        {
            Instance = this;
        }
    }
}
