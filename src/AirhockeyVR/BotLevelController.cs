/*
 * Supplies the bot's tuning values for the difficulty chosen in Settings. Five inspector-set
 * LevelInfo blocks are mapped from the Level enum. The current block is chosen in Start and
 * swapped whenever Settings raises its bot level change event, and the four read-only properties
 * forward that block's fields.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class BotLevelController : MonoBehaviour
    {
        public enum Level
        {
            Begginer,
            Easy,
            Medium,
            Veteran,
            Godlike
        }

        [System.Serializable]
        public class LevelInfo
        {
            public float Speed, PushSpeed, NearestTrasholdDistance, PushDistance;
        }

        public LevelInfo BeginnerInfo, EasyInfo, MediumInfo, VeteranInfo, Godlike;


        /// <summary>
        /// Null until Start runs, so the properties below can only be read after Start.
        /// </summary>
        private LevelInfo currentLevelInfo;

        public float Speed
        {
            get
            {
                return currentLevelInfo.Speed;
            }
        }

        public float PushSpeed
        {
            get
            {
                return currentLevelInfo.PushSpeed;
            }
        }

        public float NearestTrasholdDistance
        {
            get
            {
                return currentLevelInfo.NearestTrasholdDistance;
            }
        }

        public float PushDistance
        {
            get
            {
                return currentLevelInfo.PushDistance;
            }
        }

        private void Start()
        {
            currentLevelInfo = InfoByLevel(Settings.CurrentBotLevel);

            // The listener is removed in OnDestroy so Settings does not call back into a destroyed
            // component.
            Settings.OnCurrentLevelBotChange.AddListener(OnCurrentLevelBotChange);
        }

        private void OnDestroy()
        {
            Settings.OnCurrentLevelBotChange.RemoveListener(OnCurrentLevelBotChange);
        }

        private void OnCurrentLevelBotChange()
        {
            currentLevelInfo = InfoByLevel(Settings.CurrentBotLevel);
        }

        private LevelInfo InfoByLevel(Level level)
        {
            switch (level)
            {
                case Level.Begginer:
                    return BeginnerInfo;
                case Level.Easy:
                    return EasyInfo;
                case Level.Medium:
                    return MediumInfo;
                case Level.Veteran:
                    return VeteranInfo;
                case Level.Godlike:
                    return Godlike;
                // Any value outside the five named levels falls back to the beginner block.
                default:
                    return BeginnerInfo;
            }
        }
    }
}
