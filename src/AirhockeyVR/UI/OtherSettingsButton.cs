/*
 * An empty component that declares no fields or behaviour.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.UI
{
	public class OtherSettingsButton : MonoBehaviour
	{
	}
}
