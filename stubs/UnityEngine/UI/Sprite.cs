// Stand-in for the engine's Sprite: a named image asset that UI images show; nothing is drawn.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        /// <summary>A blank sprite with a name, for the host to hand to the scene as its image assets.</summary>
        public static Sprite Create(string name)
        {
            return new Sprite { name = name };
        }
    }
}
