/*
 * Inspector-filled pairs of bot level and sprite. A lookup returns the first matching entry. With
 * no match, Find returns null and reading Sprite throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class DifficultyIconsMap : MonoBehaviour
    {
        public List<MapData> Data;

        [System.Serializable]
        public class MapData
        {
            public BotLevelController.Level Level;
            public Sprite Sprite;
        }

        public Sprite GetIconForLevel(BotLevelController.Level level)
        {
            return Data.Find(x => x.Level == level).Sprite;
        }
    }
}
