/*
 * Static wrapper around Time.timeScale whose setter notifies OnTimeScaleChanged listeners after
 * each change.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

namespace Ru.Mirefen.Tools
{
    public class TimeScaleTool : MonoBehaviour
    {
        public static float TimeScale
        {
            get
            {
                return Time.timeScale;
            }
            set
            {
                Time.timeScale = value;
                OnTimeScaleChanged();
            }
        }

        public static float TimeScaleMultiplier
        {
            get
            {
                // A scale of 0.5 gives 2; a scale of zero gives infinity.
                return 1 / TimeScale;
            }
            
            
        }
        /// <summary>
        /// Starts as an empty action, so the setter can invoke it without a null check.
        /// </summary>
        public static Action OnTimeScaleChanged = () => { };
    }
}
