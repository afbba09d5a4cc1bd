/*
 * Waits for the user to confirm by holding a calm gaze or by tapping, then calls onGazeCalm. The
 * constructor starts the GazeAnalyzer, listens for single taps and disables the menu's
 * GraphicRaycaster. The owner calls Update each frame, which eases a value between 1 and 0 and
 * reports it through onTick.
 */
using UnityEngine;
using System;
using GraphicRaycaster = UnityEngine.UI.GraphicRaycaster;
using Ru.Mirefen.AirhockeyVR;

namespace Ru.Mirefen.Utility.UI
{
    public class CalmGazeEventTracker
    {
        private GazeAnalyzer gazeAnalyzer;
        private Action onGazeCalm;
        private Action<float> onTick;
        private float closeSpeed;
        private float openSpeed;
        private float onGazeCalmValueTrashold;
        private float currentValue = 1;
        private float startTimeOffset;
        private float workingTime;
        private OVRTouchpadSimpleHelper ovrTouchpadSimpleHelper;
        private GraphicRaycaster menuGraphicRaycaster;
        private bool isUnsubscribed;

        public CalmGazeEventTracker(GazeAnalyzer ga, Action onGazeCalmAction, Action<float> onTickAction
            , float closeSpeed = 2, float openSpeed = 10, float onGazeCalmValueTrashold = 0.075f, float startTimeOffset = 1.0f)
        {
            this.onGazeCalm = onGazeCalmAction;
            this.onTick = onTickAction;
            this.closeSpeed = closeSpeed;
            this.openSpeed = openSpeed;
            this.onGazeCalmValueTrashold = onGazeCalmValueTrashold;
            this.startTimeOffset = startTimeOffset;
            gazeAnalyzer = ga;
            gazeAnalyzer.Working = true;
            SubscribeOnTap();
        }

        public void Update()
        {
            // Unscaled time keeps the countdown running when Time.timeScale is zero.
            var deltaTime = Time.unscaledDeltaTime;
            workingTime += deltaTime;
            // For the first startTimeOffset seconds the value stays at 1.
            if (workingTime < startTimeOffset)
            {
                onTick(currentValue);
                return;
            }
            if (gazeAnalyzer.IsKeepCalm)
            {
                // Lerp removes closeSpeed * deltaTime of the remaining gap each frame. With
                // closeSpeed 2 at 60 fps the value drops about 3.3% per frame and passes the 0.075
                // threshold after about 77 frames, roughly 1.3 s.
                currentValue = Mathf.Lerp(currentValue, 0, closeSpeed * deltaTime);
                currentValue = Mathf.Clamp01(currentValue);
            }
            else
            {
                currentValue = Mathf.Lerp(currentValue, 1, openSpeed * deltaTime);
                currentValue = Mathf.Clamp01(currentValue);
            }

            onTick(currentValue);
            // Only the unsubscription is guarded by isUnsubscribed; onGazeCalm runs on every
            // Update call that finds the value under the threshold.
            if (currentValue < onGazeCalmValueTrashold)
            {
                UnSubscribeOnTap();
                onGazeCalm();
            }
        }

        public void Interrupt()
        {
            UnSubscribeOnTap();
        }

        private void SubscribeOnTap()
        {
            ovrTouchpadSimpleHelper = UnityEngine.Object.FindObjectOfType<OVRTouchpadSimpleHelper>();
            ovrTouchpadSimpleHelper.OnSingleTap.AddListener(OnTap);
            
            // Throws if no Menu exists; the check below covers only a Menu that has no
            // GraphicRaycaster.
            menuGraphicRaycaster = UnityEngine.Object.FindObjectOfType<Menu>().GetComponent<GraphicRaycaster>();
            if (menuGraphicRaycaster)
            {
                menuGraphicRaycaster.enabled = false;
            }
        }

        private void UnSubscribeOnTap()
        {
            // After the first call nothing is undone twice, and the tracker never listens again.
            if (isUnsubscribed)
            {
                return;
            }
            if (ovrTouchpadSimpleHelper)
            {
                ovrTouchpadSimpleHelper.OnSingleTap.RemoveListener(OnTap);
            }
            if (menuGraphicRaycaster)
            {
                menuGraphicRaycaster.enabled = true;
            }
            isUnsubscribed = true;
        }

        private void OnTap()
        {
            UnSubscribeOnTap();
            onGazeCalm();
        }
    }
}
