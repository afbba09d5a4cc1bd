/*
 * Helpers that add a component only if it is absent and remove it only if it is present, so
 * repeated attach or detach calls are harmless.
 */
using System;
using UnityEngine;


namespace Ru.Mirefen.VRPlatformSwitcher
{
	public class AttachUtility {

		public static void DetachComponent<T> (GameObject tagetGameObject) where T : Component
		{
            T targetComponent = tagetGameObject.GetComponent<T>();
			if (targetComponent != null)
			{
			    // Destroy is deferred to the end of the frame and is meant for play mode; outside
			    // play mode, DestroyImmediate removes the component at once.
			    if (Application.isPlaying)
			    {
                    UnityEngine.Object.Destroy(targetComponent);
                }
			    else
			    {
                    UnityEngine.Object.DestroyImmediate(targetComponent);
                }
			}
		}


		public static T AttachComponent<T> (GameObject targetGameObject)
        where T: Component
		{
			T attachedComponent = targetGameObject.GetComponent<T>();
			// Unity's bool conversion also treats a destroyed component as missing, so a new one
			// is added.
			if (!attachedComponent)
			{
				attachedComponent = targetGameObject.AddComponent<T>();
			}

			return attachedComponent;
		}
	}
}
