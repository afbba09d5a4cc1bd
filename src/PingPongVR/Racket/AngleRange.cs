/*
 * Holds a start and end angle and yields their midpoint, e.g. 30 and 90 give 30 + 60 / 2 = 60.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ru.Mirefen.PingPongVR.Racket {
	public class AngleRange {
		public float StartAngle;
		public float EndAngle;


		public float MidleAngle {
			get {
				return ((StartAngle + (EndAngle - StartAngle) / 2));
			}
		}
	}
}
