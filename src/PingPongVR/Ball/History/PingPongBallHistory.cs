/*
 * Turns each new ball event into a rally outcome. After the base handling, Process matches the
 * recent events against the failure rules. A failure by Player1 or Player2 plays the opposite
 * side's goal sound, reports the goal, and fires that side's fail callback. Any other result fires
 * OnSuccess. Goals are reported in a fixed order: first the network controller, then the callback,
 * then the local game controller.
 */
using System;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.PingPongVR.Ball.EventQueue;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Ball.History
{
    public class PingPongBallHistory : PingPongBallHistoryCollisionProcess
    {
        public Action OnSuccess = () => { };

        protected override void OnEvent(BallEventsQueue ballEventsQueue)
        {
            base.OnEvent(ballEventsQueue);

            AnalyzeHistory();
        }

        private void AnalyzeHistory()
        {
            // PlayerFailed carries Player1 and BotFailed carries Player2. NonFailed has IsFail
            // false, so it leads to OnSuccess.
            var processResult = Process();
            if (processResult.IsFail)
            {
                if (processResult.FailedPlayer == PlayerType.Player1)
                    ApplyPlayerReturnFail(processResult.Args);
                else if (processResult.FailedPlayer == PlayerType.Player2)
                {
                    ApplyBotReturnFail(processResult.Args);
                }
            }
            else
            {
                OnSuccess();
            }
        }

        private void ApplyPlayerReturnFail(params BallEvent[] args)
        {
            Debug.Log("ApplyPlayerReturnFail " + FormatArgs(args, "\t"));
            // When the player fails, the bot-goal sound plays, because the point goes to the other
            // side.
            SoundController.Instance.PlayOnBotGoal();
            ApplyFail(PlayerType.Player1, OnPlayerReturnFail);
        }

        private void ApplyBotReturnFail(params BallEvent[] args)
        {
            Debug.Log("ApplyBotReturnFail " + FormatArgs(args, "\t"));
            SoundController.Instance.PlayOnPlayerGoal();
            ApplyFail(PlayerType.Player2, OnBotReturnFail);
        }

        /// <summary>
        /// Both fail paths share this sequence, so the callback always runs between the two OnGoal
        /// calls for the same PlayerType.
        /// </summary>
        private void ApplyFail(PlayerType pt, Action action)
        {
            NetworkGameControllerBehaviour.Instance.OnGoal(pt);

            action();

            gameController.OnGoal(pt);
        }
    }
}
