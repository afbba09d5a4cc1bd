/*
 * Turns Oculus touchpad gestures and the Escape key into Inspector-bound Unity events. Start
 * registers a static touch handler and OnDestroy removes it, Update pumps the touchpad and checks
 * Escape each frame, and the callback routes each gesture type to its event.
 */
using UnityEngine;

public class OVRTouchpadSimpleHelper : MonoBehaviour {
    public UnityEngine.Events.UnityEvent OnSingleTap;
    public UnityEngine.Events.UnityEvent OnLeft;
    public UnityEngine.Events.UnityEvent OnRight;
    public UnityEngine.Events.UnityEvent OnUp;
    public UnityEngine.Events.UnityEvent OnDown;
    public BackButtonEvent OnBackButton;

    [System.Serializable]
    public class BackButtonEvent : UnityEngine.Events.UnityEvent<BackButtonEventData>
    {
    }
    
    /// <summary>
    /// Each back press gets a new instance, so IsUsed starts false and only lets the listeners of
    /// that one press mark it handled.
    /// </summary>
    public class BackButtonEventData
    {
        public bool IsUsed = false;
    }

    public void ProvokeTapOnBack()
    {
        OnBackButton.Invoke(new BackButtonEventData());
    }
    
	void Start () {
        OVRTouchpad.Create();
        OVRTouchpad.TouchHandler += EventCallback;
    }

    void OnDestroy() {
        OVRTouchpad.TouchHandler -= EventCallback;
    }

    void Update()
    {
        OVRTouchpad.Update();
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnBackButton.Invoke(new BackButtonEventData());
        }
    }
    
    void EventCallback(object sender, System.EventArgs args) {
        // The cast throws if args is not TouchArgs; gesture types not listed below are ignored.
        var touchEventArgs = (OVRTouchpad.TouchArgs) args;
        switch (touchEventArgs.TouchType) {
            case (OVRTouchpad.TouchEvent.SingleTap):
                OnSingleTap.Invoke();
                break;
            case (OVRTouchpad.TouchEvent.Left):
                OnLeft.Invoke();
                break;
            case (OVRTouchpad.TouchEvent.Right):
                OnRight.Invoke();
                break;
            case (OVRTouchpad.TouchEvent.Up):
                OnUp.Invoke();
                break;
            case (OVRTouchpad.TouchEvent.Down):
                OnDown.Invoke();
                break;
        }
    }
}
