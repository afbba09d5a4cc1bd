/*
 * Marks a list button as entered or left, and fires OnEnter or OnExit only when that state
 * actually changes, so a repeated enter or exit call raises nothing; the two properties expose the
 * same events under the interface's names.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class IEnterStateImpl : MonoBehaviour, IEnterState
    {
        public UnityEvent OnEnter;
        public UnityEvent OnExit;
        public UnityEvent OnEnterEvent { get { return OnEnter; } set { OnEnter = value; } }
        public UnityEvent OnExitEvent { get { return OnExit; } set { OnExit = value; } }

        private bool isEntered;

        public bool IsEntered
        {
            get { return isEntered; }
            set
            {
                if (isEntered != value)
                {

                    isEntered = value;
                    if (isEntered)
                        OnEnterEvent.Invoke();
                    else
                        OnExitEvent.Invoke();
                }
            }
        }

        public void OnListButtonEnter()
        {
            IsEntered = true;
        }

        public void OnListButtonExit()
        {
            IsEntered = false;
        }

        /// <summary>
        /// Disabling the object counts as leaving it, so a button hidden while entered fires OnExit
        /// instead of staying entered, and it must be entered again after being shown.
        /// </summary>
        private void OnDisable()
        {
            IsEntered = false;
        }
    }
}
