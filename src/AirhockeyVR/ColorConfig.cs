/*
 * Looks up a player's color from inspector-set pairs. Awake publishes the component as Instance,
 * so the last one to wake is the one returned, and the first pair matching the player type wins.
 */
using Ru.Mirefen.AirhockeyVR.Networking;
using System;
using System.Linq;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class ColorConfig : MonoBehaviour {

        [Serializable]
        public class Config
        {
            public PlayerType TypeOfPlayer;

            public Color Color;
        }

        public static ColorConfig Instance { get; private set; }

        public Config[] Configs;

        public Color GetColorByType(PlayerType playerType)
        {
            var configs = Configs.ToList();

            var config = configs.Find(x => x.TypeOfPlayer == playerType);

            return config.Color;
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
