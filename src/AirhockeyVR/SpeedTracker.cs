/*
 * Measures this object's world-space speed each frame as the distance moved divided by the frame
 * time; moving 0.1 units in 0.02 s gives 5 units per second.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class SpeedTracker : MonoBehaviour
    {
        public float Velocity { get; private set; }

        Vector3 previous;

        void Start()
        {
            previous = transform.position;
        }

        void Update()
        {
            Velocity = ((transform.position - previous).magnitude / Time.deltaTime);
            previous = transform.position;
        }
    }
}
