// Stand-in for the engine's Collision: what a contact tells each object about the other one. No
// contacts are found here: the host makes them and sends OnCollisionEnter/Exit with one of these.
namespace UnityEngine
{
    public class Collision
    {
        /// <summary>A contact with the other object; its rigidbody is the one it or a parent carries.</summary>
        public Collision(GameObject other)
        {
            gameObject = other;
            rigidbody = other.GetComponentInParent<Rigidbody>();
        }

        public GameObject gameObject { get; private set; }

        public Rigidbody rigidbody { get; private set; }
    }
}
