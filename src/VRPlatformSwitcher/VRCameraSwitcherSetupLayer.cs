/*
 * Owns the active platform setup and passes itself as both object and property source. SetPlatform
 * detaches the previous setup before building and attaching the new one, and OnPropertyChanged
 * forwards to the current setup.
 */
using UnityEngine;

namespace Ru.Mirefen.VRPlatformSwitcher
{
	public class VRCameraSwitcherSetupLayer : VRCameraSwitcherSourceLayer
	{
		[SerializeField]
		private VRPlatforms targetPlatform;

		private IPlatformSetup currentSetup;

		public VRPlatforms TargetPlatform
		{
			get { return targetPlatform; }
		}

		public void SetPlatform(VRPlatforms platform)
		{
			if (currentSetup != null)
			{
				currentSetup.Detach();
			}

			currentSetup = SetupFactory.GetSetup(platform, this, this);
			currentSetup.Attach();
		}

		public void OnPropertyChanged()
		{
			if (currentSetup != null)
			{
				currentSetup.OnPropertyChanged();
			}
		}
	}
}
