// Stand-in for the Oculus SDK's OVRTouchpad (the headset's side touchpad): the host queues each tap
// or swipe with Feed, and Update raises the queued gestures through TouchHandler as TouchArgs.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

public static class OVRTouchpad
{
    public enum TouchEvent
    {
        SingleTap,
        Left,
        Right,
        Up,
        Down
    }

    public class TouchArgs : EventArgs
    {
        public TouchEvent TouchType;
    }

    private static readonly Queue<TouchEvent> pending = new Queue<TouchEvent>();

    public static event EventHandler TouchHandler;

    static OVRTouchpad()
    {
        Engine.ResetRequested += () =>
        {
            pending.Clear();
            TouchHandler = null;
        };
    }

    /// <summary>Opens the touchpad; there is no device to open here, the host feeds the gestures.</summary>
    public static void Create()
    {
    }

    /// <summary>The host's tap or swipe, raised by the next Update.</summary>
    public static void Feed(TouchEvent touchEvent)
    {
        pending.Enqueue(touchEvent);
    }

    public static void Update()
    {
        while (pending.Count > 0)
        {
            var args = new TouchArgs { TouchType = pending.Dequeue() };
            if (TouchHandler != null)
            {
                TouchHandler(null, args);
            }
        }
    }
}
