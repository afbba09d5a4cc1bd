using UnityEngine;
using System;
using UnityEngine.Events;

public class OVRTouchpadSimpleHelper : MonoBehaviour
{
    [Serializable]
    public class BackButtonEvent : UnityEvent<BackButtonEventData> {}
    public class BackButtonEventData
    {
        public bool IsUsed = false;
    }

    public UnityEvent OnSingleTap;
    public UnityEvent OnLeft;
    public UnityEvent OnRight;
    public UnityEvent OnUp;
    public UnityEvent OnDown;
    public BackButtonEvent OnBackButton;

    public void ProvokeTapOnBack()
    {
        OnBackButton.Invoke(new BackButtonEventData());
    }

    void Start()
    {
        OVRTouchpad.Create();
        OVRTouchpad.TouchHandler += EventCallback;
    }

    private void Update()
    {
        OVRTouchpad.Update();

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnBackButton.Invoke(new BackButtonEventData());
        }
    }

    void EventCallback(object sender, EventArgs args)
    {
        OVRTouchpad.TouchArgs touchArgs = (OVRTouchpad.TouchArgs)args;
        switch (touchArgs.TouchType)
        {
            case OVRTouchpad.TouchEvent.SingleTap:
                OnSingleTap.Invoke();
                break;
            case OVRTouchpad.TouchEvent.Left:
                OnLeft.Invoke();
                break;
            case OVRTouchpad.TouchEvent.Right:
                OnRight.Invoke();
                break;
            case OVRTouchpad.TouchEvent.Up:
                OnUp.Invoke();
                break;
            case OVRTouchpad.TouchEvent.Down:
                OnDown.Invoke();
                break;
        }
    }
}
