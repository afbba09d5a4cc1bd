/*
 * Wraps a serializable UnityEvent<bool> subclass so bool events can be set up in the Inspector.
 */
using UnityEngine.Events;

namespace Ru.Mirefen.AirhockeyVR
{
	public class UnityEventHelpers
	{
		[System.Serializable]
		public class BoolEvent : UnityEvent<bool> { }
	}
}
