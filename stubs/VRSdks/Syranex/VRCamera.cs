// Stand-in for the Syranex SDK's VRCamera, the rig component that spaces the two eye cameras and
// turns the head (by the phone's sensors, or the mouse in the editor). No device here: it holds the
// settings only.
using UnityEngine;

public class VRCamera : MonoBehaviour
{
    public float distanceBetweenEyes;
    public float mouseSensitivity;
}
