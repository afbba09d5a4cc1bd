/*
 * Relay whose public methods let other code raise the puck's centre, in-play and goal events. The
 * goal event is created here, so it exists even when it is not set up in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ru.Mirefen.AirhockeyVR
{
	public class WasherEventController : MonoBehaviour
	{
		public UnityEvent OnWasherInCenter;
		public UnityEvent OnWasherInAction;
		public Gate.OnGoalEvent OnGoalEvent = new Gate.OnGoalEvent();

		public void InitiateOnWasherInCenterEvent()
		{
			OnWasherInCenter.Invoke();
		}

		public void InitiateOnWasherInActionEvent()
		{
			OnWasherInAction.Invoke();
		}

		public void InitiateOnGoalEvent(PlayerType playerType)
		{
			OnGoalEvent.Invoke(playerType);
		}
	}
}
