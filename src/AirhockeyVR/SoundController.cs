/*
 * Plays interface and goal sounds and keeps a group of audio sources muted in line with
 * Settings.SoundOn. Awake publishes the component as Instance, subscribes Check to
 * OnSoundMuteChange and applies the current setting once. Goal sounds are split by game type: the
 * plain variants play only in single player and the network variants only in multiplayer.
 */
using System.Linq;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class SoundController : MonoBehaviour
    {
        public AudioSource[] Sound;
        public AudioSource MouseOver;
        public AudioSource MouseClick;
        public AudioSource OnPlayerGoal;
        public AudioSource OnBotBoal;

        public static SoundController Instance { get; private set; }

        public bool IsSoundMuted
        {
            get
            {
                // True only when every source in Sound is muted; an empty array also reads as
                // muted.
                return Sound.All(x => x.mute);
            }
            private set
            {
                // If some but not all sources are muted, the getter reads false, so setting false
                // changes nothing and the muted ones stay muted.
                if (IsSoundMuted != value)
                {
                    Sound.ToList().ForEach(x => x.mute = value);          
                }
            }
        }

        public void PlayMouseOver()
        {
            MouseOver.Play();
        }

        public void PlayMouseClick()
        {
            MouseClick.Play();
        }

        public void PlayOnPlayerGoal()
        {
            if (Settings.CurrentGameType == Settings.GameType.SinglePlayer)
            {
                OnPlayerGoal.Play();
            }
        }

        public void PlayOnBotGoal()
        {
            if (Settings.CurrentGameType == Settings.GameType.SinglePlayer)
            {
                OnBotBoal.Play();
            }
        }

        public void PlayOnNetworkPlayerGoal()
        {
            if (Settings.CurrentGameType == Settings.GameType.MultiPlayer)
            {
                OnPlayerGoal.Play();
            }
        }

        public void PlayOnNetworkBotGoal()
        {
            if (Settings.CurrentGameType == Settings.GameType.MultiPlayer)
            {
                OnBotBoal.Play();
            }
        }

        void Awake()
        {
            Instance = this;

            Settings.OnSoundMuteChange.AddListener(Check);
            Check();
        }

        void OnDestroy()
        {
            Settings.OnSoundMuteChange.RemoveListener(Check);
        }

        void Check()
        {
            IsSoundMuted = !Settings.SoundOn;
        }
    }
}
