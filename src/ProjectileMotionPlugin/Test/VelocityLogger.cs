/*
 * Writes the rigidbody's velocity to the log once per physics step.
 */
using UnityEngine;

namespace Ru.Mirefen.ProjectileMotionPlugin.Test
{
    public class VelocityLogger : MonoBehaviour
    {
        public Rigidbody TargetRigidBody;

        void FixedUpdate()
        {
            Debug.Log(TargetRigidBody.velocity);
        }
    }
}
