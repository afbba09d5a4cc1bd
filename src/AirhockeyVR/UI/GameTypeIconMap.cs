/*
 * Finds the icon for a game-type setting by scanning Data for the first match.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class GameTypeIconMap : MonoBehaviour
    {
        public List<MapData> Data;

        [System.Serializable]
        public class MapData
        {
            public Settings.GameType TargetGameType;
            public  Settings.MultiPlayerType TargetMultiplayerType;
            public Sprite Sprite;
        }

        public Sprite GetIcon(Settings.GameType gameType, Settings.MultiPlayerType multiplayerType)
        {
            // SinglePlayer ignores the multiplayer type, so it returns the first SinglePlayer
            // entry. Other types must match both fields. With no match, Find returns null and
            // reading Sprite throws.
            if(gameType == Settings.GameType.SinglePlayer)
                return Data.Find(x => x.TargetGameType == gameType).Sprite;
            else
                return Data.Find(x => x.TargetGameType == gameType && x.TargetMultiplayerType == multiplayerType).Sprite;
        }
    }
}
