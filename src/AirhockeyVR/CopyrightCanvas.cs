/*
 * The canvas with the copyright notice. Open shows it by activating its object and hides it by
 * deactivating it; the About button opens it on click and closes it when the gaze leaves.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class CopyrightCanvas : MonoBehaviour
    {
        public bool Open
        {
            set { gameObject.SetActive(value); }
        }
    }
}
