/*
 * Merges pointer hover over this control and its related controllers into one entered state, and
 * raises OnEnter or OnExit only when that combined state flips. Pointer callbacks set the local
 * flag. In Start, this control subscribes to each related controller's events, so their
 * transitions also trigger a recheck. The last reported state is cached, so hovering from one
 * nested control to another does not fire extra events.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Ru.Mirefen.AirhockeyVR
{
	/// <summary>
	/// Temporary FIX for dirty rednering when have nested pointner callbacks on one control - for example panel with button with callbacks
	/// </summary>
	public class PointnerEnterExitController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
		public UnityEvent OnEnter;
		public UnityEvent OnExit;

		public PointnerEnterExitController[] RelativeControllers;

		private bool isEntered;
		private bool cachedEnteredState;

		public bool IsEntered
		{
			// Reads each related controller's own IsEntered, so hover anywhere along a chain of
			// related controllers counts.
			get { return isEntered || RelativeControllers.ToList().Any(x => x.IsEntered); }
			private set { isEntered = value; }
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			isEntered = true;
			CheckIfEnteredStateChange();
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			isEntered = false;
			CheckIfEnteredStateChange();
		}

		private void Start()
		{
			RelativeControllers.ToList().ForEach(controller =>
			{
				controller.OnEnter.AddListener(OnRelativeControllerEnter);
				controller.OnExit.AddListener(OnRelativeControllerExit);
			});
		}

		private void OnRelativeControllerEnter()
		{
			CheckIfEnteredStateChange();
		}

		private void OnRelativeControllerExit()
		{
			CheckIfEnteredStateChange();
		}

		private void CheckIfEnteredStateChange()
		{
			// Example: the pointer is on a child button listed as related, and the panel's own
			// flag drops to false; IsEntered stays true, so no OnExit fires.
			bool currentState = IsEntered;
			if (cachedEnteredState != currentState)
			{
				if (currentState)
				{
					OnEnter.Invoke();
				}
				else
				{
					OnExit.Invoke();
				}

				cachedEnteredState = currentState;
			}
		}

		private void OnDisable()
		{
			// Clearing the flag on disable makes a hovered control report OnExit instead of
			// staying entered.
			isEntered = false;
			CheckIfEnteredStateChange();
		}
	}
}
