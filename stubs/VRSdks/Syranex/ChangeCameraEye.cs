// Stand-in for the Syranex SDK's ChangeCameraEye, which marks a camera as one of the two eye
// cameras. Nothing is rendered here: the scripts only attach and detach it.
using UnityEngine;

public class ChangeCameraEye : MonoBehaviour
{
}
