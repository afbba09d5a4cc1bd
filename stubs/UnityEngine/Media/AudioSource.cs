// Stand-in for the engine's AudioSource: no sound is made; it plays its clip in the sense that
// its time runs in real (unscaled) time while playing, a delayed play starts after its delay, and
// playback ends at the clip's end unless it loops. Played is raised as each sound starts, so the
// host can print what a player would hear (a muted source still plays, silently).
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float delay;
        private bool waiting;

        /// <summary>Raised as each clip starts playing, with the source and its clip.</summary>
        public static event Action<AudioSource, AudioClip> Played = (source, clip) => { };

        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public bool loop { get; set; }

        /// <summary>Seconds into the clip.</summary>
        public float time { get; set; }

        /// <summary>True while the clip plays or waits for its delay to pass.</summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            waiting = false;
            time = 0f;
            isPlaying = clip != null;
            if (isPlaying)
            {
                Played(this, clip);
            }
        }

        public void PlayDelayed(float delay)
        {
            this.delay = delay;
            waiting = clip != null;
            isPlaying = waiting;
            time = 0f;
        }

        private void Update()
        {
            var deltaTime = Time.unscaledDeltaTime;
            if (waiting)
            {
                delay -= deltaTime;
                if (delay > 0f)
                {
                    return;
                }
                Play();
                deltaTime = -delay;
            }
            if (!isPlaying)
            {
                return;
            }
            time += deltaTime;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    time %= clip.length;
                }
                else
                {
                    time = 0f;
                    isPlaying = false;
                }
            }
        }

        private void OnDisable()
        {
            waiting = false;
            isPlaying = false;
        }
    }
}
