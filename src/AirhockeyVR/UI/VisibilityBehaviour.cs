/*
 * Treats visibility as the GameObject's own active flag; hiding deactivates the object, which
 * triggers OnDisable on its components.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class VisibilityBehaviour : MonoBehaviour
    {
        public bool Visibility
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }
    }
}
