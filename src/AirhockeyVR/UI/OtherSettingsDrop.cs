/*
 * An empty component that declares no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class OtherSettingsDrop : MonoBehaviour
	{
	}
}
