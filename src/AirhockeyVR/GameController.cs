/*
 * Runs a single-player match against the bot on top of the score and event layer in its base
 * class. StartNewGame resets the scores and shows the start countdown. When that countdown ends,
 * the status becomes Game and the base class raises OnGameStart, which the nested ServeDispatcher
 * uses to begin serving. Each goal credits the other side, then either ends the match once a side
 * reaches ScoreLimit or triggers the next serve. A finished match shows a result message and
 * returns to Menu status three seconds later.
 */
using System;
using Ru.Mirefen.AirhockeyVR.Game;
using Ru.Mirefen.AirhockeyVR.IAP;
using Ru.Mirefen.AirhockeyVR.Networking;
using Ru.Mirefen.PingPongVR.Racket;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class GameController : GameControllerDataLayer
    {
        private static GameController instance;

        public Action OnGoalAction = () =>
        {
        };

        [SerializeField] private PlayerServeMaker playerServeMaker;

        [SerializeField] private RacketServeMaker botServerMaker;

        private ServeDispatcher serveDispatcher;

        public static GameController Instance
        {
            get { return instance ?? (instance = FindObjectOfType<GameController>()); }
        }

        public void OnGoal(PlayerType player)
        {
            // Goals are not scored here in multiplayer.
            if (Settings.CurrentGameType == Settings.GameType.MultiPlayer)
            {
                return;
            }

            var data = DataByPlayer(player);

            var oppositeData = OppositePlayerData(data);

            // The player passed in is the one scored on, so the point goes to the opposite side.
            oppositeData.Count += 1;

            UpdateAllText();

            HandleGoal(data);
            OnGoalAction();
        }

        public void StartNewGame()
        {
            // Drops a reset still pending from a previous match, so it cannot move the new match
            // back to Menu.
            CancelInvoke("DefferedReset");

            ResetCount();

            CurrentStatus = GameStatus.GameStarting;

            UpdateAllText();

            playBeginsTweener.Show();

            OnPreGameStart.Invoke();

            FreeGameInfo.IncrementSinglePlayerGamesCount();

            Analitics.GameWatcher.Instance.StartGame();
        }

        public void StopGame()
        {
            OnGameInterrupt.Invoke();
            SendGameResult();
            CurrentStatus = GameStatus.Menu;
        }

        public void PauseGame()
        {
            OnGamePause.Invoke();

            CurrentStatus = GameStatus.Pause;
        }

        public void ResumeGame()
        {
            OnGameResume.Invoke();

            CurrentStatus = GameStatus.Game;
        }

        protected override void Start()
        {
            base.Start();

            UpdateAllText();

            // Goals only decide the match or trigger serves once this has set the status to Game.
            playBeginsTweener.OnTweenEnd.AddListener(() => { CurrentStatus = GameStatus.Game; });

            serveDispatcher = new ServeDispatcher(this, playerServeMaker, botServerMaker);
        }

        private void HandleGoal(PlayerData whomGoal)
        {
            var practicalyFinished = CurrentStatus != GameStatus.Game;

            // During the countdown, a pause, the three-second ending or the menu, goals still
            // change the score but decide nothing and trigger no serve.
            if (practicalyFinished)
            {
                return;
            }

            SinglePlayerData winner;

            SinglePlayerData looser;

            // With ScoreLimit 7, a 7:5 score makes the first player the winner.
            if (CheckIfHasWinner(out winner, out looser))
            {
                CurrentStatus = GameStatus.GameEnding;

                MessagesController.Instance.Visibility = true;

                MessagesController.Instance.LocalizedKey = winner.Player == PlayerType.Player1 ? "you_are_win" : "you_are_lose";

                OnGameFinish.Invoke(winner.Player);

                SendGameResult();

                // Invoke and CancelInvoke find DefferedReset by its name string, so renaming the
                // method silently disables both.
                Invoke("DefferedReset", 3);
            }
            else
            {
                serveDispatcher.NotifyOnGoal();
            }
        }

        private void SendGameResult()
        {
            Analitics.GameWatcher.Instance.SendGameResult(firstPlayerData.Count, secondPlayerData.Count);
        }


        private void DefferedReset()
        {
            MessagesController.Instance.Visibility = false;


            CurrentStatus = GameStatus.Menu;
        }

        /// <summary>
        /// Picks who serves: Player1 serves after the match starts, and the server changes after
        /// every two serves.
        /// </summary>
        private class ServeDispatcher
        {
            private GameController _gameController;

            private PlayerServeMaker _playerServeMaker;

            private RacketServeMaker _botServerMaker;

            private int turnCount;

            private PlayerType currentPlayer;

            public ServeDispatcher(GameController gameController, PlayerServeMaker playerServeMaker,
                RacketServeMaker botServerMaker)
            {
                _gameController = gameController;
                _playerServeMaker = playerServeMaker;
                _botServerMaker = botServerMaker;
                Init();
            }

            public void NotifyOnGoal()
            {
                MakeServeAndCheckTurn();
            }

            private void Init()
            {
                _gameController.OnGameStart.AddListener(OnGameStart);
            }

            private void OnGameStart()
            {
                ResetTurn();
                MakeServeAndCheckTurn();
            }

            private void MakeServeAndCheckTurn()
            {
                if (currentPlayer == PlayerType.Player1)
                {
                    _playerServeMaker.MakeServe();
                }
                else if (currentPlayer == PlayerType.Player2)
                {
                    _botServerMaker.MakeServe();
                }

                // turnCount counts serves by the current server: Player1 serves at 0 and 1, then
                // Player2 serves at 0 and 1, and so on.
                if (turnCount == 1)
                {
                    turnCount = 0;

                    if (currentPlayer == PlayerType.Player1)
                    {
                        currentPlayer = PlayerType.Player2;
                    }
                    else if (currentPlayer == PlayerType.Player2)
                    {
                        currentPlayer = PlayerType.Player1;
                    }
                }
                else
                {
                    turnCount++;
                }
            }

            private void ResetTurn()
            {
                turnCount = 0;
                currentPlayer = PlayerType.Player1;
            }
        }
    }
}
