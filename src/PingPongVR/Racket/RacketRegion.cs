/*
 * Records the GameObject's forward direction and position once in Awake, so later moves of the
 * transform leave these values unchanged.
 */
using Ru.Mirefen.PingPongVR.Table;
using Ru.Mirefen.Utility;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket
{
    public class RacketRegion : ZonedBehaviour
    {
        public Vector3 Forward { get; private set; }
        public Vector3 Position { get; private set; }

        private void Awake()
        {
            Forward = transform.forward;
            Position = transform.position;
        }
    }
}
