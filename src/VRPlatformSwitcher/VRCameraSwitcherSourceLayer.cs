/*
 * Provides the rig's child objects and the position-tracking flag to platform setups from
 * serialized Transform references. FindHolders fills those references by child name: TrackingSpace
 * with CenterEyeAnchor under it, and VRCamera with RCamera, LCamera and VR_UI_dummyCamera under
 * it.
 */
using UnityEngine;

namespace Ru.Mirefen.VRPlatformSwitcher
{
	public class VRCameraSwitcherSourceLayer : MonoBehaviour, IGameObjectSource, IPropertySource
	{
		[SerializeField]
		protected Transform
			centerEyeAnchor, 
			trackingSpace, 
			vrCamera, 
			rCamera, 
			lCamera, 
			dummyCamera;

		[SerializeField]
		protected bool
			trackingPosition;

        public GameObject Root
        {
            get { return gameObject; }
        }

		public GameObject TrackingSpace
		{
            // Each of these getters needs its field assigned, in the Inspector or by FindHolders,
            // or reading gameObject throws.
            get { return trackingSpace.gameObject; }
        }

		public GameObject CenterEyeAnchor
		{
            get { return centerEyeAnchor.gameObject; }
        }

		public GameObject VRCamera
		{
            get { return vrCamera.gameObject; }
        }

		public GameObject RCamera
		{
            get { return rCamera.gameObject; }
        }

		public GameObject LCamera
		{
            get { return lCamera.gameObject; }
        }

		public GameObject DummyCamera
		{
            get { return dummyCamera.gameObject; }
        }

		public bool TrackingPosition
		{
			get { return trackingPosition; }
		}

		public void FindHolders()
		{
			// Transform.Find returns null for a missing child, and the later Find calls on that
			// parent then throw, so parents must be found before their children.
			trackingSpace = transform.Find("TrackingSpace");
			centerEyeAnchor = trackingSpace.Find("CenterEyeAnchor");

			vrCamera = transform.Find("VRCamera");
			rCamera = vrCamera.Find("RCamera");
			lCamera = vrCamera.Find("LCamera");
			dummyCamera = vrCamera.Find("VR_UI_dummyCamera");
		}
	}
}
