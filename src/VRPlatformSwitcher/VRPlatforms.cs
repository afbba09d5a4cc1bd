/*
 * The VR platforms that SetupFactory maps to dedicated setups: GearVR, Cardboard and SyranexSDK.
 */
namespace Ru.Mirefen.VRPlatformSwitcher
{
    public enum VRPlatforms
    {
        GearVR,
        Cardboard,
        SyranexSDK
    }
}
