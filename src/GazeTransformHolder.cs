/*
 * Names the transform that stands for the player's gaze: its position is the eye and its forward
 * the look direction. The scene points it at the VR rig's centre eye, so rig helpers and gaze
 * raycasts read the head through it.
 */
using UnityEngine;

public class GazeTransformHolder : MonoBehaviour
{
    public Transform GazeTransform;
}
