/*
 * Cardboard platform setup. Attach puts Cardboard and the resolution setter on the root, a head
 * tracker on the tracking space and a stereo controller on the center eye, then applies the
 * position-tracking property. Detach removes the same four components.
 */
using UnityEngine;

namespace Ru.Mirefen.VRPlatformSwitcher
{
	public class CardboardSetup : DefaultSetup
	{
		private CardboardHead cardboardHead;

		public CardboardSetup(IGameObjectSource gameObjectSource, IPropertySource propertySource)
			: base(gameObjectSource, propertySource)
		{}

		public override void Attach()
		{
			AttachUtility.AttachComponent<Cardboard>(GameObjectSource.Root);			
			// Kept so later property changes reach the head; once the component is destroyed,
			// Unity's bool check in OnPropertyChanged skips it.
			cardboardHead = AttachUtility.AttachComponent<CardboardHead>(GameObjectSource.TrackingSpace);
			AttachUtility.AttachComponent<StereoController>(GameObjectSource.CenterEyeAnchor);
			AttachUtility.AttachComponent<CardboardResolutionSetter>(GameObjectSource.Root);

			// Applies the current TrackingPosition right away, without waiting for a property
			// change.
			OnPropertyChanged();
		}

		public override void Detach()
		{
			AttachUtility.DetachComponent<Cardboard>(GameObjectSource.Root);
			AttachUtility.DetachComponent<CardboardHead>(GameObjectSource.TrackingSpace);
			AttachUtility.DetachComponent<StereoController>(GameObjectSource.CenterEyeAnchor);
			AttachUtility.DetachComponent<CardboardResolutionSetter>(GameObjectSource.Root);
		}

		public override void OnPropertyChanged()
		{
			base.OnPropertyChanged();

			if (cardboardHead)
			{
				cardboardHead.trackPosition = PropertySource.TrackingPosition;
			}
		}
	}
}
