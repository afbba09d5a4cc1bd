/*
 * Counts single taps and shows the running total in a text field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI
{
	public class OVRTouchpadTest : MonoBehaviour
	{
		public Text DebugText;

		private int counter;

		public void OnSingleTap()
		{
			counter++;
			DebugText.text = counter.ToString();	
		}
	}
}
