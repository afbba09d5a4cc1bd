/*
 * Turns a gaze into a selection. When the pointer enters, a wait of WaitingTime seconds begins,
 * then the shared Cursor fills at FillSpeed, and a completed fill sets
 * LookInputModule.IsLookSelected. State advances on ThirtyFPSTween ticks rather than in Update.
 * Pressing the submit button during the wait or the fill cancels it and resets the cursor, and
 * leaving the element does the same and also clears IsLookSelected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ru.Mirefen.AirhockeyVR
{
    public class GazeActivator : MonoBehaviour
            , IPointerEnterHandler
            , IPointerExitHandler

    {
        public float FillSpeed = 0.75f;
        public float WaitingTime = 0.75f;
        private float enterTime;
        private bool isEntered;
        private bool isFilling;
        private bool submitPressed;


        public void OnPointerEnter(PointerEventData eventData)
        {
            enterTime = Time.unscaledTime;
            isEntered = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            isEntered = false;
            DetachCursor();
#pragma warning disable CS0618 // Type or member is obsolete
            LookInputModule.singleton.IsLookSelected = false;
#pragma warning restore CS0618 // Type or member is obsolete
        }

        private void Start()
        {
            ThirtyFPSTween.Instance.OnTick += OnUpdate;

        }

        private void OnDestroy()
        {
            ThirtyFPSTween.Instance.OnTick -= OnUpdate;
        }

        private void Update()
        {
            // A press is down for one frame and ticks skip frames, so it waits for the next tick.
            submitPressed |= Input.GetButtonDown(LookInputModule.singleton.submitButtonName);
        }

        private void OnUpdate(float time, float deltaTime)
        {
            if (isEntered)
            {
                // With enterTime 10.0 and WaitingTime 0.75, the first tick whose time passes 10.75
                // clears isEntered and starts the fill, so the fill starts once per gaze.
                if (enterTime + WaitingTime < time)
                {
                    isEntered = false;
                    StartFill();
                }
            }

            if (isEntered || isFilling)
            {
                if (submitPressed)
                {
                    // Cancelling during the wait also clears IsLookSelected; cancelling a fill
                    // only detaches and resets the cursor.
                    if (isEntered)
                    {
                        isEntered = false;
                        DetachCursor();
#pragma warning disable CS0618 // Type or member is obsolete
                        LookInputModule.singleton.IsLookSelected = false;
#pragma warning restore CS0618 // Type or member is obsolete
                    }

                    if (isFilling)
                    {
                        DetachCursor();
                    }
                }
            }
            submitPressed = false;

        }

        private void StartFill()
        {
            // Without a Cursor instance nothing fills and isFilling stays false, so the gaze ends
            // without selecting.
            if (Cursor.Instance)
            {
                Cursor.Instance.OnFill.AddListener(OnFIll);
                Cursor.Instance.StartFill(FillSpeed);
                isFilling = true;
            }
        }

        private void OnFIll()
        {
#pragma warning disable CS0618 // Type or member is obsolete
            LookInputModule.singleton.IsLookSelected = true;
#pragma warning restore CS0618 // Type or member is obsolete
            DetachCursor();
        }

        private void DetachCursor()
        {
            if (Cursor.Instance)
            {
                Cursor.Instance.OnFill.RemoveListener(OnFIll);
                Cursor.Instance.Reset();
                isFilling = false;
            }
        }

    }
}
