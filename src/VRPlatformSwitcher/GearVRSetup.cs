/*
 * GearVR setup: ensures OVRCameraRig and OVRManager are on the root, and removes both on detach.
 * It keeps the base OnPropertyChanged, so TrackingPosition has no effect here.
 */
namespace Ru.Mirefen.VRPlatformSwitcher
{
	public class GearVRSetup : DefaultSetup
	{
		public GearVRSetup(IGameObjectSource gameObjectSource, IPropertySource propertySource) : base(gameObjectSource, propertySource)
		{}

		public override void Attach()
		{
			AttachUtility.AttachComponent<OVRCameraRig>(GameObjectSource.Root);
			AttachUtility.AttachComponent<OVRManager>(GameObjectSource.Root);
		}

		public override void Detach()
		{
			AttachUtility.DetachComponent<OVRCameraRig>(GameObjectSource.Root);
			AttachUtility.DetachComponent<OVRManager>(GameObjectSource.Root);
		}
	}
}
