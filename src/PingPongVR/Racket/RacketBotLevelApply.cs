/*
 * Loads the current bot difficulty asset from Resources and applies it: the racket collider size
 * in every mode, and in single player also the global time scale and the bot's move speed. It
 * reapplies on level change and before each game start; RacketBotEnergy reads CurrentLevel for its
 * energy settings.
 */
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.Tools;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket
{
    public class RacketBotLevelApply : MonoBehaviour {
        public BoxCollider RacketCollider;
		public BotLevelStorage CurrentLevel { get; private set; }

		private RacketBotSettings settings;
		private TargetZone targetZone;

        void Start()
        {
            settings = GetComponent<RacketBotSettings>();
            targetZone = GetComponent<RacketBotController>().ZoneOnPlayerHalf;
            ApplyBotLevel();
            Settings.OnCurrentLevelBotChange.AddListener(ApplyBotLevel);
            GameControllerTool.SubscribeToGameController(onPreGameStart: ApplyBotLevel);
        }

        void OnDestroy()
        {
            Settings.OnCurrentLevelBotChange.RemoveListener(ApplyBotLevel);
        }

        void ApplyBotLevel() {
            // The path is DifficultySettings/ plus the level's string form; if no asset is found,
            // Load returns null and the next line throws.
            CurrentLevel = Resources.Load<BotLevelStorage>( $"DifficultySettings/{Settings.CurrentBotLevel}" );
            RacketCollider.size = CurrentLevel.RacketColliderSize;
            // The collider size is set before this return, so it also applies in multiplayer.
            if (Settings.IsMultiPlayer) { return; }
            TimeScaleTool.TimeScale = CurrentLevel.TimeScale;
            settings.MoveSpeed = CurrentLevel.BotMoveSpeed;
        }
    }
}
