/*
 * Slows global time to TimeScale whenever the game is multiplayer. The setting is applied at
 * Start, on each game-type change, and before each networked game starts. In single player the
 * time scale is left untouched.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.Tools;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
    public class SetMultiplayerTimeScale : MonoBehaviour
    {
        public float TimeScale = 0.1f;

        private void Start()
        {
            Settings.OnGameTypeChange.AddListener(Apply);
            GameControllerTool.SubscribeToNetworkGameController(onPreGameStart: Apply);
            Apply();
        }

        private void OnDestroy()
        {
            // Removes the game-type listener so it no longer calls a destroyed component.
            Settings.OnGameTypeChange.RemoveListener(Apply);
        }

        private void Apply()
        {
            if (Settings.IsMultiPlayer)
            {
                TimeScaleTool.TimeScale = TimeScale;
            }
        }
    }
}
