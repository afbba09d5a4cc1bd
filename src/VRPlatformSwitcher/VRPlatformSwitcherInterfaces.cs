/*
 * Contracts between the switcher and platform setups: sources for rig objects and the
 * position-tracking flag, and the attach, detach and property-change lifecycle that every setup
 * implements.
 */
using UnityEngine;

namespace Ru.Mirefen.VRPlatformSwitcher
{
    public interface IGameObjectSource
    {
        GameObject Root { get; }
        GameObject TrackingSpace { get; }
        GameObject CenterEyeAnchor { get; }
        GameObject VRCamera { get; }
        //Stereo Cameras
        GameObject RCamera { get; }
        GameObject LCamera { get; }
        GameObject DummyCamera { get; }
    }

	public interface IPlatformSetup
	{
		void Attach();
		void Detach();
		void OnPropertyChanged();
	}

	public interface IPropertySource
	{
		bool TrackingPosition { get; }
	}
}
