/*
 * Keeps the puck inside a box. On each 30 Hz tick during single-player or multiplayer games, a
 * puck whose position leaves the bounds is returned to the table centre.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
	public class WasherConstraint : MonoBehaviour
	{
		public Bounds WasherBounds;
		
		/// <summary>
		/// This field hides UnityEngine.Debug inside this class, so Debug here means this flag.
		/// </summary>
		public bool Debug;
		public Color DebugColor;

		Bounds globalBounds;

		Washer washer;

		void Start()
		{
			// WasherBounds is in parent-local space and is converted to world space only once,
			// here, so later movement of the parent is not reflected.
			globalBounds = BoundsTool.LocalBoundsToGlobal(WasherBounds, transform.parent);

			washer = GetComponent<Washer>();
			ThirtyFPSTween.Instance.OnTick += Apply;
		}

		void Apply(float time, float deltaTime)
		{
			if (Settings.CurrentGameType == Settings.GameType.SinglePlayer ||
				Settings.CurrentGameType == Settings.GameType.MultiPlayer)
			{
				if (!globalBounds.Contains(transform.position))
					washer.ReturnToCenter();
			}
		}

		void OnDrawGizmos()
		{
			if(Debug)
				BoundsTool.DebugBounds(WasherBounds, DebugColor, transform.parent);
		}
	}
}
