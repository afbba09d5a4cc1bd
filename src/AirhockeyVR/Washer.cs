/*
 * Controls the puck's rigidbody: pausing, resuming and moving it to a table position. Its death
 * sequence hides the puck, waits two seconds and respawns it.
 */
using System.Collections;

using UnityEngine;
namespace Ru.Mirefen.AirhockeyVR
{
	public class Washer : WasherDataLayer
	{
		public Transform Table;

		Vector3 savedVelocity;

		public void Pause()
		{
            // The velocity is stored so Resume(true) can restore it; making the body kinematic
            // stops physics from moving it.
            savedVelocity = rb.velocity;
			rb.isKinematic = true;
		}

		public void Resume(bool useSavedVelocity = false)
		{
			rb.isKinematic = false;
			if (useSavedVelocity)
			{
                rb.velocity = savedVelocity;
			}
		}

		public void ReturnToCenter()
		{
			ReturnToPosition(Vector2.zero);
		}

		public void ReturnToPosition(Vector2 pos)
		{
            rb.velocity = Vector3.zero;
			// The 2D position maps x to local x and y to local z. The height stays at the y
			// recorded in Awake.
			transform.localPosition = new Vector3(pos.x, y, pos.y);
		}

        public void WasherToPosition(Vector2 position)
        {
            washerDeath.DoLive();
            ReturnToPosition(position);
            // Respawn does not restore the saved velocity. ReturnToPosition has already zeroed it,
            // so the puck starts at rest.
            Resume();
        }

		public void DoWasherDeathRoutine(Vector2 washerRespawnPosition)
		{
			StartCoroutine(WasherDeathRoutine(washerRespawnPosition));
		}

		public void MementoDeath()
		{
            Pause();
            washerDeath.Death();
        }

		IEnumerator WasherDeathRoutine(Vector2 washerRespawnPosition)
		{
			MementoDeath();
			yield return new WaitForSeconds(2f);
			WasherToPosition(washerRespawnPosition);
		}
	}
}
