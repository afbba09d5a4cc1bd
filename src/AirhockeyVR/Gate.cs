/*
 * Raises OnGoal with this gate's Player whenever an object on the Washer layer starts colliding
 * with the gate; objects on other layers are ignored.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class Gate : MonoBehaviour
    {

        public PlayerType Player;
        public OnGoalEvent OnGoal;

        [System.Serializable]
        public class OnGoalEvent : UnityEngine.Events.UnityEvent<PlayerType> { }

        private LayerMask washerLayer;

        void Start()
        {
            // Stores the Washer layer's index, not a bit mask, to match GameObject.layer below.
            washerLayer = LayerMask.NameToLayer("Washer");
        }

        void OnCollisionEnter(Collision collision)
        {
            CheckCollision(collision.gameObject);
        }

        private void CheckCollision(GameObject collision)
        {
            if (collision.layer == washerLayer)
            {
                OnGoal.Invoke(Player);
            }
        }
    }
}
