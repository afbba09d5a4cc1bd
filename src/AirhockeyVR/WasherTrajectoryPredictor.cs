/*
 * Predicts where the puck will be after a given time. It sweeps a sphere of the puck's radius
 * along its current velocity direction and reflects off whatever it hits. This stops when the
 * distance the puck can travel in that time is used up or the bounce limit is reached. The result
 * is returned and also kept in PredictPosition.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{

	[RequireComponent(typeof(Washer))]
	public class WasherTrajectoryPredictor : MonoBehaviour
	{
		float washerRadius;

		SpeedTracker washerSpeedTracker;
		Washer washer;

		public int MaxRecursionDepth = 4;
		public float DefaultDistanceLimit = 3f;

		public Vector3 PredictPosition { get; private set; }

		public Vector3 DoPredict(float inTime)
		{
			// Example: speed 2 with inTime 0.5 gives 1 unit of travel.
			var distanceLimit = washerSpeedTracker.Velocity*inTime;
			Predict(distanceLimit);
			return PredictPosition;
		}

		void Start()
		{
			washer = GetComponent<Washer>();
			washerSpeedTracker = GetComponent<SpeedTracker>();
			// The radius is taken as half the world x scale.
			washerRadius = transform.lossyScale.x/2f;
		}

		void Predict(float distanceLimit)
		{
			var currentPosition = transform.position;
			var currentDirection = washer.RbVelocity.normalized;
			float currentDistance = 0;

			int recusionDepth = 0;
			DoPredict(currentPosition, currentDirection, distanceLimit, ref currentDistance, ref recusionDepth);
		}

		void DoPredict(Vector3 position, Vector3 direction, float limitDistance, ref float currentDistance, ref int recusionDepth)
		{
			recusionDepth++;
			// Each call counts one step. With MaxRecursionDepth 4, at most four sphere casts run,
			// and a fifth call stops at its start point.
			if (recusionDepth > MaxRecursionDepth)
			{
				PredictPosition = position;
				return;
			}
			
			RaycastHit hit;
			if (Physics.SphereCast(position, washerRadius, direction, out hit, limitDistance - currentDistance))
			{
				// This is the sphere's centre at contact, and the next leg starts from here.
				var spherePos = position + direction*hit.distance;
				var dif = hit.point - spherePos;

				var hitpoint = position + dif;

				// The line runs from hit.point back along the direction by hit.distance, and is
				// visible in the Scene view.
				Debug.DrawLine(hitpoint, hit.point, Color.red);

				currentDistance += hit.distance;

				if (currentDistance < limitDistance)
				{
					var reflectDirection = Vector3.Reflect(direction, hit.normal);
					DoPredict(spherePos, reflectDirection, limitDistance, ref currentDistance, ref recusionDepth);
				}
				else
				{
					PredictPosition = spherePos;
				}
			}
			else
			{
				// With no hit, the puck travels the remaining distance in a straight line.
				PredictPosition = position + (direction*(limitDistance - currentDistance));
			}
		}
	}
}
