// Stand-in for the engine's AudioClip: no samples, only a name and a length; Create makes a
// placeholder clip as the engine's does.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        /// <summary>Length in seconds.</summary>
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, (float)lengthSamples / frequency);
        }
    }
}
