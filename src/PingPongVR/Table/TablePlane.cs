/*
 * Tracks how long something stays in contact with this collider and raises a callback once when
 * that time passes a threshold set through Setup. Stay callbacks add contact time and stamp the
 * last contact moment. Update treats a gap of more than one fixed step as leaving.
 */
using System;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Table
{
    public class TablePlane : MonoBehaviour
    {
        private bool isDetected = false;
        private float detectTrashold = 1f;
        private Action onDetect = () => { };
        private float lastStayTime;

        public bool IsBallOnTable { get; private set; }
        public float HowMuchTimeIsBallOnTable { get; private set; }

        public void Setup(float detectTrasholdValue, Action onDetectAction)
        {
            detectTrashold = detectTrasholdValue;
            onDetect = onDetectAction;
        }

        private void OnCollisionStay(Collision collisionInfo)
        {
            lastStayTime = Time.time;
            HowMuchTimeIsBallOnTable += Time.deltaTime;

            // isDetected limits the callback to once per contact, until an exit clears it.
            if (HowMuchTimeIsBallOnTable > detectTrashold && !isDetected)
            {
                isDetected = true;
                onDetect();
            }
        }

        private void Update()
        {
            // Example: with a fixed step of 0.02 s and a last stay at 1.00 s, an Update at 1.03 s
            // clears the contact flags.
            if ((Time.time - lastStayTime) > Time.fixedDeltaTime)
            {
                ApplyCollisionExit();
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            ApplyCollisionEnter();
        }

        private void OnCollisionExit(Collision collisionInfo)
        {
            ApplyCollisionExit();
        }

        private void ApplyCollisionEnter()
        {
            IsBallOnTable = true;
            HowMuchTimeIsBallOnTable = 0f;
        }

        private void ApplyCollisionExit()
        {
            IsBallOnTable = false;
            isDetected = false;
        }
    }
}
