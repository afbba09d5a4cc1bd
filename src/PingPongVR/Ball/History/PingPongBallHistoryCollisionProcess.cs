/*
 * Decides the current rally state from the tail of the event queue. Prefilter walks back from the
 * newest event and collects at most three events in time order, stopping early when it reaches a
 * serve. A window of two or more is turned into a key and looked up in the collision table. A
 * match returns the stored result with its Args set; anything else returns NonFailed.
 */
using System.Collections.Generic;
using System.Linq;
using Ru.Mirefen.PingPongVR.Ball.EventQueue;

namespace Ru.Mirefen.PingPongVR.Ball.History
{
    public class PingPongBallHistoryCollisionProcess : PingPongBallHistoryCollisionInit
    {
        protected virtual ProcessResult Process()
        {
            var last = Prefilter();
            var count = last.Count;
            // Every table key holds exactly three events, so a two-event window (for example a
            // serve followed by one event) never matches in practice.
            if (count >= 2)
            {
                var key = ArgsToString(last.ToArray());
                if (collisionMatrix.ContainsKey(key))
                {
                    var processResult = collisionMatrix[key];
                    // SetArgs writes into the shared static result and returns it, so Args from
                    // the previous match are overwritten.
                    return processResult.SetArgs(last.ToArray());
                }
            }

            return ProcessResult.NonFailed;
        }

        private List<BallEvent> Prefilter()
        {
            var result = new List<BallEvent>();
            var count = eventsQueue.Events.Count;
            if (count == 0)
                return result;

            for (var i = count - 1; i >= 0; i--)
            {
                var ballEvent = eventsQueue.Events[i];
                // Inserting at 0 while walking backwards keeps the window oldest-first, the same
                // order the table keys use.
                result.Insert(0, ballEvent);
                // With the window BotRacket, PlayerServe, PlayerHalfRaycaster, the walk picks
                // PlayerHalfRaycaster, then PlayerServe, and stops there. The result is
                // PlayerServe, PlayerHalfRaycaster.
                if (IsEventSeparate(ballEvent) || result.Count == 3) break;
            }

            return result;
        }

        private bool IsEventSeparate(BallEvent ballEvent)
        {
            return ballEvent == BallEvent.BotServe || ballEvent == BallEvent.PlayerServe;
        }
    }
}
