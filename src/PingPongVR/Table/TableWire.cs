/*
 * On any collision, keeps the other rigidbody's direction of travel but sets its speed to 0.05.
 */
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Table
{
    public class TableWire : MonoBehaviour
    {
        private void OnCollisionEnter(Collision collision)
        {
            Vector3 velocity = collision.rigidbody.velocity;
            collision.rigidbody.velocity = velocity.normalized * 0.05f;
        }
    }
}
