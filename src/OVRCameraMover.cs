/*
 * Nudges its object by MoveSpeed per call, up and down along its up axis and left and right along
 * the gaze forward axis.
 */
using UnityEngine;

public class OVRCameraMover : MonoBehaviour
{
    public float MoveSpeed = 1;
    private Transform gazeTransform;

    public void OnUp()
    {
        transform.position += transform.up * MoveSpeed;
    }

    public void OnDown()
    {
        transform.position -= transform.up * MoveSpeed;
    }

    public void OnLeft()
    {
        transform.position -= gazeTransform.forward * MoveSpeed;
    }

    public void OnRight()
    {
        transform.position += gazeTransform.forward * MoveSpeed;
    }

    void Start()
    {
        // OnLeft and OnRight read this, so they need Start to have run first.
        gazeTransform = GetComponent<GazeTransformHolder>().GazeTransform;
    }
}
