/*
 * The group of menu control buttons. VisibilityAsActivated shows or hides the whole group by
 * activating or deactivating its object, as the network menu does while its dialogs are open.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class ControlButtons : MonoBehaviour
    {
        public bool VisibilityAsActivated
        {
            set { gameObject.SetActive(value); }
        }
    }
}
