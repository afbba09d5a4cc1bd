/*
 * Holds the state shared by the game controllers: the two players' scores, the score texts, the
 * current status, the score limit and the UnityEvents raised around a match. Start builds the
 * start countdown tweener, forwards the tweener's end to OnGameStart and creates the Player1 and
 * Player2 score objects. The score helpers can only be used after Start.
 */
using Ru.Mirefen.AirhockeyVR.Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class GameControllerDataLayer : MonoBehaviour
    {
        [System.Serializable]
        public class OnGameFinishEvent : UnityEvent<PlayerType>
        {};

        public Text FirstPlayerText;

        public Text SecondPlayerText;

        public GameStatus CurrentStatus;

        /// <summary>
        /// Score a side must reach to win; editable in the inspector.
        /// </summary>
        public int ScoreLimit = 7;

        [HideInInspector]
        public UnityEvent OnGameStart;

        [HideInInspector]
        public UnityEvent OnPreGameStart;

        [HideInInspector]
        public UnityEvent OnGamePause;

        [HideInInspector]
        public UnityEvent OnGameResume;

        [HideInInspector]
        public UnityEvent OnMenuOpen;

        [HideInInspector]
        public OnGameFinishEvent OnGameFinish;

        [HideInInspector]
        public UnityEvent OnGameInterrupt;

        protected SinglePlayerData firstPlayerData;

        protected SinglePlayerData secondPlayerData;

        protected PlayBeginsTweener playBeginsTweener;

        public void ProvokeOnMenuEvent()
        {
            OnMenuOpen.Invoke();
        }

        /// <summary>
        /// Returns the first player's data when its Player matches, and the second player's for any
        /// other value.
        /// </summary>
        protected PlayerData DataByPlayer(PlayerType playerType)
        {
            return firstPlayerData.Player == playerType ? firstPlayerData : secondPlayerData;
        }

        protected PlayerData OppositePlayerData(PlayerData data)
        {
            // Compared by reference, so it only works with the two objects created in Init.
            return data == firstPlayerData ? secondPlayerData : firstPlayerData;
        }

        protected bool CheckIfHasWinner(out SinglePlayerData winner, out SinglePlayerData loser )
        {
            // The first player is checked first, so if both sides were at the limit the first
            // would win.
            if (firstPlayerData.Count >= ScoreLimit)
            {
                winner = firstPlayerData;
                loser = secondPlayerData;
                return true;
            }
            
            if (secondPlayerData.Count >= ScoreLimit)
            {
                winner = secondPlayerData;
                loser = firstPlayerData;
                return true;
            }
            winner = null;
            loser = null;
            return false;
        }

        protected void UpdateAllText()
        {
            UpdateText(FirstPlayerText, firstPlayerData);
            UpdateText(SecondPlayerText, secondPlayerData);
        }
        protected void UpdateText(Text text, PlayerData score)
        {
            text.text = score.Count.ToString();
        }

        protected virtual void Start()
        {
            Init();
        }

        protected void ResetCount()
        {
            firstPlayerData.Count = 0;
            secondPlayerData.Count = 0;
        }

        private void Init()
        {
            playBeginsTweener = PlayBeginsTweener.CreateTweener();

            // Registered before any listener that a derived Start adds after calling base.Start.
            playBeginsTweener.OnTweenEnd.AddListener(OnGameStart.Invoke);

            firstPlayerData = new SinglePlayerData { Player = PlayerType.Player1 };

            secondPlayerData = new SinglePlayerData { Player = PlayerType.Player2 };
        }
    }
}
