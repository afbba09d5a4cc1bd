/*
 * Debug camera controls: holding W/S, A/D or E/Q moves the object along its local forward, side
 * and up axes, and R returns it to where it started. F toggles TargetCamera between 60 and 90
 * degrees field of view, and Space saves a screenshot.
 */
using UnityEngine;
using System.IO;
using System;

namespace Ru.Mirefen.AirhockeyVR
{
    public class Hotkeys : MonoBehaviour
    {
        public Camera TargetCamera;
        private Vector3 forwardVector;
        private Vector3 backwardVector;
        private Vector3 rightVector;
        private Vector3 leftVector;
        private Vector3 topwardVector;
        private Vector3 downwardVector;
        private Vector3 startPosition;

        // Use this for initialization
        void Start()
        {
            // Steps are 0.01 units per frame, so speed follows frame rate: at 60 frames per second
            // the object moves 0.6 units a second.
            forwardVector = Vector3.forward * 0.01f;
            backwardVector = -forwardVector;
            leftVector = Vector3.left * 0.01f;
            rightVector = -leftVector;
            topwardVector = Vector3.up * 0.01f;
            downwardVector = -topwardVector;
            // World position at Start, restored by the R key.
            startPosition = transform.position;
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKey(KeyCode.W))
            {
                transform.Translate(forwardVector);
            }

            if (Input.GetKey(KeyCode.S))
            {
                transform.Translate(backwardVector);
            }
            if (Input.GetKey(KeyCode.A))
            {
                transform.Translate(leftVector);
            }
            if (Input.GetKey(KeyCode.D))
            {
                transform.Translate(rightVector);
            }

            if (Input.GetKey(KeyCode.E))
            {
                transform.Translate(topwardVector);
            }
            if (Input.GetKey(KeyCode.Q))
            {
                transform.Translate(downwardVector);
            }

            if (Input.GetKey(KeyCode.R))
            {
                transform.position = startPosition;
            }

            if (Input.GetKeyDown(KeyCode.F))
            {
                // One of the two values is always chosen: a view within 0.01 of 90 becomes 60, and
                // any other value, such as 60 or 75, becomes 90.
                TargetCamera.fieldOfView = Math.Abs(TargetCamera.fieldOfView - 90) < 0.01f ? 60 : 90;
            }
            //Save image on SPACE
            if (Input.GetKeyDown(KeyCode.Space))
            {
                TakeScreenShot();
            }
        }

        void TakeScreenShot()
        {
            string screenshotName = DateTime.Now.ToFileTimeUtc() + ".png";
            // Removes /Assets from the data path to put a Screenshots folder beside it. The file
            // is named by the current UTC file time and saved at twice the screen resolution
            // through the supersize factor 2.
            string directory = Application.dataPath.Replace("/Assets", string.Empty) + "/Screenshots/";
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            screenshotName = directory + screenshotName;

            Application.CaptureScreenshot(screenshotName, 2);
        }

    }
}
