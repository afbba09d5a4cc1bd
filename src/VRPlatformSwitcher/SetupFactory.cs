/*
 * Maps a VRPlatforms value to its setup and hands every setup the same object and property
 * sources. Any value other than the three named platforms yields the no-op DefaultSetup.
 */
namespace Ru.Mirefen.VRPlatformSwitcher
{
	public class SetupFactory
	{
		public static IPlatformSetup GetSetup(VRPlatforms platform, IGameObjectSource gameObjectSource, IPropertySource propertySource)
		{
			switch (platform)
			{
				case VRPlatforms.Cardboard:
					return new CardboardSetup(gameObjectSource, propertySource);
				case VRPlatforms.SyranexSDK:
					return new SyranexSetup(gameObjectSource, propertySource);
				case VRPlatforms.GearVR:
					return new GearVRSetup(gameObjectSource, propertySource);
				default:
					return new DefaultSetup(gameObjectSource, propertySource);
			}
		}
	}
}
