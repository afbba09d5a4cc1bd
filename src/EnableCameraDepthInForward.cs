/*
 * Turns on the camera's depth texture at start and leaves any mode that is already set untouched.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour 
{
	void Start () 
	{
		Set ();
	}

	void Set () 
	{
		if (GetComponent<Camera> ().depthTextureMode == DepthTextureMode.None) 
		{
			GetComponent<Camera> ().depthTextureMode = DepthTextureMode.Depth;
		}
	}
}
