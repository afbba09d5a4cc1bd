// Stand-in for the engine's Rigidbody: no collision solving; a body keeps its velocity, sleeps and
// wakes, and in each fixed step, unless kinematic or asleep, its velocity takes gravity and then
// moves it. Its position is its transform's.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private Vector3 velocityValue;
        private bool sleeping;

        static Rigidbody()
        {
            Engine.PhysicsStep += StepAll;
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>Setting a non-zero velocity wakes the body, as the engine does.</summary>
        public Vector3 velocity
        {
            get { return velocityValue; }
            set
            {
                velocityValue = value;
                if (value.magnitude > 0f)
                {
                    sleeping = false;
                }
            }
        }

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        /// <summary>Stops the body where it is: a sleeping body has no velocity and doesn't move.</summary>
        public void Sleep()
        {
            sleeping = true;
            velocityValue = Vector3.zero;
        }

        public void WakeUp()
        {
            sleeping = false;
        }

        public bool IsSleeping()
        {
            return sleeping;
        }

        private static void StepAll(float deltaTime)
        {
            foreach (var body in FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic || body.sleeping)
                {
                    continue;
                }
                if (body.useGravity)
                {
                    body.velocityValue = body.velocityValue + Physics.gravity * deltaTime;
                }
                body.position = body.position + body.velocityValue * deltaTime;
            }
        }
    }
}
