// Stand-in for the Oculus SDK's OVRCameraRig, the component that marks the head-tracked camera rig
// for the GearVR platform. No headset here: the scripts only attach and detach it.
using UnityEngine;

public class OVRCameraRig : MonoBehaviour
{
}
