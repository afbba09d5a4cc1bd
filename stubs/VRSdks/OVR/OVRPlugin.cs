// Stand-in for the Oculus SDK's OVRPlugin: ShowUI opens a system UI of the headset's platform. With
// no headset here it logs that the UI was shown and keeps the last one in LastShownUI for a test.
using UnityEngine;
using UnityEngine.StandIn;

public static class OVRPlugin
{
    public enum PlatformUI
    {
        ConfirmQuit
    }

    static OVRPlugin()
    {
        Engine.ResetRequested += () => LastShownUI = null;
    }

    /// <summary>The platform UI shown last, or null if none was since the scene was built.</summary>
    public static PlatformUI? LastShownUI { get; private set; }

    public static bool ShowUI(PlatformUI ui)
    {
        LastShownUI = ui;
        Debug.Log("OVRPlugin: platform UI " + ui + " shown");
        return true;
    }
}
