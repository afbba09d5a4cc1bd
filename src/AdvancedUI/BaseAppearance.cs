/*
 * Base for UI show and hide animations. It turns Unity's enable and disable callbacks into delayed
 * Appearance and Disappearance calls, which subclasses override to animate. isProcessing marks an
 * animation in progress, and lockFlag lets a subclass toggle the object without starting another
 * call. The first OnEnable after creation is ignored.
 */
using UnityEngine;

namespace AdvancedUI
{
    public class BaseAppearance : MonoBehaviour
    {
        /// <summary>
        /// Set by Appearance and Disappearance; a subclass clears it when its animation ends.
        /// </summary>
        protected bool isProcessing;

        protected bool lockFlag;

        protected virtual void Appearance()
        {
            isProcessing = true;
        }

        protected virtual void Disappearance()
        {
            isProcessing = true;
        }

        private bool isStarting = true;
        protected virtual void OnEnable()
        {
            if (isStarting)
            {
                isStarting = false;
                return;
            }
            // While an animation runs, any enable or disable is answered by switching the object
            // back on through Activate (invoked by name), so the animation can finish.
            if (isProcessing)
            {
                Invoke("Activate", 0.001f);
            }
            else
            {
                if (!lockFlag)
                    Invoke("Appearance", 0.01f);
            }
        }

        protected virtual void OnDisable()
        {
            if (isProcessing)
            {
                Invoke("Activate", 0.001f);
            }
            else
            {
                if (!lockFlag)
                    Invoke("Disappearance", 0.01f);
            }
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void Awake()
        {
        }

        void Activate()
        {
            gameObject.SetActive(true);
        }
    }

}
