// Stand-in for the engine's AudioMixer and AudioMixerSnapshot: no audio is mixed; a mixer holds
// its snapshots and the transition last asked for (its target, weights and time), and reaches the
// target once that time has passed. The host makes mixers, which the engine loads as assets.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly List<AudioMixerSnapshot> snapshots;
        private AudioMixerSnapshot fromSnapshot;
        private float transitionStart;

        /// <summary>A mixer with snapshots of these names; it starts on the first.</summary>
        public AudioMixer(string name, params string[] snapshotNames)
        {
            this.name = name;
            snapshots = snapshotNames.Select(n => new AudioMixerSnapshot(this, n)).ToList();
            fromSnapshot = targetSnapshot = snapshots.FirstOrDefault();
        }

        /// <summary>The snapshot the last transition goes to.</summary>
        public AudioMixerSnapshot targetSnapshot { get; private set; }

        /// <summary>The weights the last transition gave its snapshots.</summary>
        public float[] targetWeights { get; private set; } = new float[0];

        /// <summary>Seconds the last transition takes.</summary>
        public float transitionTime { get; private set; }

        /// <summary>The target once the transition's time has passed (in scaled time), else the snapshot it left.</summary>
        public AudioMixerSnapshot currentSnapshot
        {
            get { return Time.time >= transitionStart + transitionTime ? targetSnapshot : fromSnapshot; }
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            return snapshots.FirstOrDefault(s => s.name == name);
        }

        /// <summary>Blends to the snapshots by weight; the heaviest is taken as the target.</summary>
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            fromSnapshot = currentSnapshot;
            var heaviest = 0;
            for (var i = 1; i < snapshots.Length; i++)
            {
                if (weights[i] > weights[heaviest])
                {
                    heaviest = i;
                }
            }
            targetSnapshot = snapshots[heaviest];
            targetWeights = weights.ToArray();
            transitionTime = timeToReach;
            transitionStart = Time.time;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot(AudioMixer audioMixer, string name)
        {
            this.audioMixer = audioMixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get; private set; }
    }
}
