/*
 * Plays background music on three audio sources, switching between menu, fight and end-of-game
 * music with mixer snapshot crossfades. One instance survives scene loads. Start subscribes its
 * play methods to both the local and the networked game controller, and hooks a thirty-tick timer
 * that starts a new random menu track when the current one ends. Each switch sets a clip and
 * starts it one second into a two-second snapshot blend.
 */
using Ru.Mirefen.AirhockeyVR.Game;
using System;
using UnityEngine;
using UnityEngine.Audio;

namespace Ru.Mirefen.AirhockeyVR
{
    public class BackMusicMixer : MonoBehaviour
    {
        private enum State
        {
            Menu,
            Game
        }

        public static BackMusicMixer Instance { get; private set; }

        public AudioClip[] BackRandomClips;

        public AudioClip FightClip;

        public AudioClip WinClip;

        public AudioClip LoseClip;

        public AudioSource MenuMusicAudioSource;

        public AudioSource FightMusicAudioSource;

        public AudioSource EndGameMusicAudioSource;

        public AudioMixerSnapshot MenuSnapshot;

        public AudioMixerSnapshot FightSnapshot;

        public AudioMixerSnapshot EndGameSnapShot;

        public AudioMixer Mixer;

        private State currentState;

        public void PlayNewMenuBack()
        {
            currentState = State.Menu;

            // Blends fully (weight 1) to the menu snapshot over two seconds; the track below
            // starts one second into that blend.
            Mixer.TransitionToSnapshots(new AudioMixerSnapshot[] { MenuSnapshot }, new float[] { 1f }, 2f);

            SetMenuRandomClip();
            MenuMusicAudioSource.PlayDelayed(1f);
        }

        public void PlayFightBack()
        {
            currentState = State.Game;

            Mixer.TransitionToSnapshots(new AudioMixerSnapshot[] { FightSnapshot }, new float[] { 1f }, 2f);

            FightMusicAudioSource.clip = FightClip;
            FightMusicAudioSource.PlayDelayed(1f);
        }

        public void PlayEngGameMelody(PlayerType playerType)
        {
            Mixer.TransitionToSnapshots(new AudioMixerSnapshot[] { EndGameSnapShot }, new float[] { 1f }, 2f);

            // Player1 counts as the local player: its victory plays the win clip, and any other
            // winner plays the lose clip.
            EndGameMusicAudioSource.clip = playerType == PlayerType.Player1 ? WinClip : LoseClip;
            EndGameMusicAudioSource.PlayDelayed(1f);
        }

        private void SetMenuRandomClip()
        {
            AudioClip newClip = RandomBackClip();

            // Redraws until the clip differs from the one just played; with a single clip the
            // check is skipped, so that clip repeats instead of looping forever.
            while (BackRandomClips.Length > 1 && MenuMusicAudioSource.clip == newClip)
            {
                newClip = RandomBackClip();
            }

            MenuMusicAudioSource.clip = newClip;
        }

        private void Awake()
        {
            // Any later copy destroys its own GameObject, so only the first instance plays.
            if (Instance)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this;

                DontDestroyOnLoad(gameObject);
            }
        }

        private void Start()
        {
            Settings.OnMusicMuteChange.AddListener(SetMusicMute);
            SetMusicMute();
            PlayNewMenuBack();

            ThirtyFPSTween.Instance.OnTick += HandleCurrentState;

            GameControllerTool.SubscribeToGameController(null, PlayFightBack, null, null, PlayEngGameMelody, PlayNewMenuBack, PlayNewMenuBack);
            GameControllerTool.SubscribeToNetworkGameController(null, PlayFightBack, null, null, PlayEngGameMelody, PlayNewMenuBack, PlayNewMenuBack);
        }

        private void SetMusicMute()
        {
            // Besides muting, this restarts menu music with a new clip on every setting change,
            // without checking currentState.
            bool mute = !Settings.MusicOn;

            MenuMusicAudioSource.mute = mute;
            FightMusicAudioSource.mute = mute;
            EndGameMusicAudioSource.mute = mute;

            SetMenuRandomClip();
            MenuMusicAudioSource.PlayDelayed(1f);
        }

        private void HandleCurrentState(float time, float deltaTime)
        {
            if (currentState == State.Menu)
            {
                // Within 0.1 s of the clip's end the menu track is replaced; in Game state the
                // fight track is left alone.
                if (Math.Abs(MenuMusicAudioSource.clip.length - MenuMusicAudioSource.time) < 0.1f)
                {
                    PlayNewMenuBack();
                }
            }
        }

        private AudioClip RandomBackClip()
        {
            return BackRandomClips[UnityEngine.Random.Range(0, BackRandomClips.Length)];
        }
    }
}
