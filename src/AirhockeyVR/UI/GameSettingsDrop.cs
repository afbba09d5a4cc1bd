/*
 * Empty component with no fields or behavior of its own.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class GameSettingsDrop : MonoBehaviour
    {
    }
}
