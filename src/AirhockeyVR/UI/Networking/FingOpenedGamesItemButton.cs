/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI.Networking
{
    public class FingOpenedGamesItemButton : MonoBehaviour
    {
    }
}
