// Stand-in for the Oculus SDK's OVRPlugin: ShowUI opens a system UI of the headset's platform. With
// no headset here it logs that the UI was shown.
using UnityEngine;

public static class OVRPlugin
{
    public enum PlatformUI
    {
        ConfirmQuit
    }

    public static bool ShowUI(PlatformUI ui)
    {
        Debug.Log("OVRPlugin: platform UI " + ui + " shown");
        return true;
    }
}
