/*
 * Gives scripts a shared handle to the table component in the scene: it is found by a scene search
 * on first use, and searched for again once the cached component reports it was destroyed.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class AeroHockeyTable : MonoBehaviour {

        public Transform TrackingSpace, TablePlaneCenter;

        private static AeroHockeyTable instance;

        public static AeroHockeyTable Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<AeroHockeyTable>();
                }

                if (instance != null && instance.IsDestroyed)
                {
                    instance = FindObjectOfType<AeroHockeyTable>();
                }

                return instance;
            }
        }

        public bool IsDestroyed { get; private set; }

        private void OnDestroy()
        {
            // Marks the cached reference as stale for the Instance getter.
            IsDestroyed = true;
        }
    }
}
