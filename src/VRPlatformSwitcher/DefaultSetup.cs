/*
 * Base platform setup that stores the object and property sources for subclasses. Its Attach,
 * Detach and OnPropertyChanged do nothing, so it serves as the no-op setup.
 */
namespace Ru.Mirefen.VRPlatformSwitcher
{
	public class DefaultSetup : IPlatformSetup
	{
		protected IGameObjectSource GameObjectSource { get; set; }
		protected IPropertySource PropertySource { get; set; }

		public DefaultSetup(IGameObjectSource gameObjectSource, IPropertySource propertySource)
		{
			GameObjectSource = gameObjectSource;
			PropertySource = propertySource;
		}

		public virtual void Attach()
		{}

		public virtual void Detach()
		{}

		public virtual void OnPropertyChanged()
		{}
	}
}
