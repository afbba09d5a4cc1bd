/*
 * Switches every listed collider between trigger and solid collision at once, through one
 * scene-wide instance.
 */
using System.Linq;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
    public class RaycasterTriggerSwitcher : MonoBehaviour
    {
        public Collider[] Colliders;

        /// <summary>
        /// Assigned in Awake, so the last instance to wake is the one kept.
        /// </summary>
        public static RaycasterTriggerSwitcher Instance { get; private set; }
        public bool IsTrigger
        {
            get
            {
                // True only when every collider is a trigger. An empty array also reads true,
                // since All holds for an empty sequence.
                return Colliders.All(x => x.isTrigger);
            }
            set
            {
                SetAllTrigget(value);
            }
        }

        private void Awake()
        {
            Instance = this;
        }

        private void SetAllTrigget(bool isTrigger)
        {
            foreach (var collider in Colliders)
            {
                collider.isTrigger = isTrigger;
            }
        }
    }
}
