// Stand-in for the Google Cardboard SDK's StereoController, which splits a camera into the two eye
// views. Nothing is rendered here: the scripts only attach and detach it.
using UnityEngine;

public class StereoController : MonoBehaviour
{
}
