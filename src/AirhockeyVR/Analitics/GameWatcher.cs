/*
 * Records one match at a time. StartGame opens a GameResult and restarts the FPS counter.
 * SendGameResult fills in the score, end time and FPS figures before passing the result to
 * StatisticSender.
 */
using Ru.Mirefen.AirhockeyVR.Analitics.Utility;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.Analitics
{
    public class GameWatcher : MonoBehaviour
    {
        public SessionWatcher SessionWatcher;
        public FpsCounter FpsCounter;

        public static GameWatcher Instance { get; private set; }

        public GameResult CurrentGame { get; private set; }

        public void StartGame()
        {
            // Difficulty holds the bot level in single player and the fixed text "Multiplayer"
            // otherwise.
            CurrentGame = new GameResult()
            {
                SessionGuid = SessionWatcher.SessionInfo.SessionGUID,
                StartTime = TimeTool.UTCNow(),
                GameType = Settings.CurrentGameType.ToString(),
                Difficulty = (Settings.CurrentGameType == Settings.GameType.SinglePlayer) ? Settings.CurrentBotLevel.ToString() : "Multiplayer",
            };
            FpsCounter.Run = true;
        }

        public void SendGameResult(int playerCount, int rivalCount)
        {
            // Does nothing before the first StartGame. CurrentGame is not cleared afterwards, so
            // another call resends the same object with a new end time.
            if (CurrentGame == null)
                return;
            CurrentGame.PlayerCount = playerCount;
            CurrentGame.RivalCount = rivalCount;
            CurrentGame.EndTime = TimeTool.UTCNow();

            CurrentGame.AverageFPS = FpsCounter.AverageFPS;
            CurrentGame.MinFPS = FpsCounter.MinFPS;
            CurrentGame.MaxFPS = FpsCounter.MaxFPS;
            FpsCounter.Run = false;

            StatisticSender.SendGameResult(CurrentGame);
        }

        void Awake()
        {
            Instance = this;
        }
    }
}
