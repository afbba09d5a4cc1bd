// Stand-in for the Oculus SDK's OVRManager, the component that runs the headset session for the
// GearVR platform. No headset here: the scripts only attach and detach it.
using UnityEngine;

public class OVRManager : MonoBehaviour
{
}
