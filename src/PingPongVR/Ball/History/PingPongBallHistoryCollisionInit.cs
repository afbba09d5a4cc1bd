/*
 * Builds, at Start, the table that maps three-event sequences to the side that lost the rally.
 * Base Start runs first, so the event subscription exists before the table is filled. Keys come
 * from ArgsToString, which means a sequence matches only with the same events in the same order.
 * The environment rules are written newest event first and reversed before storing, so each stored
 * key ends with EnvironmentCollider. The serve rules are written oldest first and stored as they
 * are.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ru.Mirefen.PingPongVR.Ball.History
{
    public class PingPongBallHistoryCollisionInit : PingPongBallHistoryInitLayer
    {
        /// <summary>
        /// Each key is a chronological event list, such as
        /// "PlayerServe-PlayerHalfRaycaster-TableWire-", with a separator after every event. Values
        /// are the shared static ProcessResult instances.
        /// </summary>
        protected Dictionary<string, ProcessResult> collisionMatrix = new Dictionary<string, ProcessResult>();

        protected override void Start()
        {
            base.Start();

            InitCollisionMatrix();
        }

        private void InitCollisionMatrix()
        {
            InitEnvironmentCollisions();
            InitServeErrors();
        }

        /// <summary>
        /// All 18 rules here read, in time order, as X, Y, then EnvironmentCollider. In every rule,
        /// a player-side Y (PlayerRacket or PlayerHalfRaycaster) blames the player, and a bot-side
        /// Y blames the bot. When Y is TableWire, X decides the same way. For example, BotRacket,
        /// TableWire, EnvironmentCollider gives BotFailed.
        /// </summary>
        private void InitEnvironmentCollisions()
        {
            // Reversed, this becomes PlayerHalfRaycaster, PlayerRacket, EnvironmentCollider: the
            // ball hit the player half, then the player's racket, then the environment.
            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.PlayerRacket,
                BallEvent.PlayerHalfRaycaster
            }, ProcessResult.PlayerFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.PlayerHalfRaycaster, BallEvent.BotRacket
            }, ProcessResult.PlayerFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.PlayerHalfRaycaster, BallEvent.BotHalfRaycaster
            }, ProcessResult.PlayerFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.PlayerHalfRaycaster, BallEvent.TableWire
            }, ProcessResult.PlayerFailed, true);


            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.BotRacket, BallEvent.BotHalfRaycaster
            }, ProcessResult.BotFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.BotHalfRaycaster,
                BallEvent.PlayerRacket
            }, ProcessResult.BotFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.BotHalfRaycaster,
                BallEvent.PlayerHalfRaycaster
            }, ProcessResult.BotFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.BotHalfRaycaster, BallEvent.TableWire
            }, ProcessResult.BotFailed, true);


            // This group covers the ball going out just after touching the wire. The event before
            // the wire picks the side that failed.
            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.TableWire, BallEvent.PlayerRacket
            }, ProcessResult.PlayerFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.TableWire, BallEvent.BotRacket
            }, ProcessResult.BotFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.TableWire,
                BallEvent.BotHalfRaycaster
            }, ProcessResult.BotFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.TableWire,
                BallEvent.PlayerHalfRaycaster
            }, ProcessResult.PlayerFailed, true);


            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.BotRacket,
                BallEvent.PlayerHalfRaycaster
            }, ProcessResult.BotFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.BotRacket, BallEvent.PlayerRacket
            }, ProcessResult.BotFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.BotRacket, BallEvent.TableWire
            }, ProcessResult.BotFailed, true);


            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.PlayerRacket,
                BallEvent.BotHalfRaycaster
            }, ProcessResult.PlayerFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.PlayerRacket, BallEvent.BotRacket
            }, ProcessResult.PlayerFailed, true);

            AddToMatrix(new[]
            {
                BallEvent.EnvironmentCollider, BallEvent.PlayerRacket, BallEvent.TableWire
            }, ProcessResult.PlayerFailed, true);
        }

        /// <summary>
        /// These rules are listed in time order and start with a serve event. Prefilter stops its
        /// backward walk at a serve, so a window of three can start with one. Each side fails if
        /// its serve is followed by its own half and then a second touch of its own half, the
        /// environment or the wire.
        /// </summary>
        private void InitServeErrors()
        {
            // Two PlayerHalfRaycaster hits in a row after PlayerServe mean the served ball touched
            // the server's half twice.
            AddToMatrix(new[]
            {
                BallEvent.PlayerServe, BallEvent.PlayerHalfRaycaster, BallEvent.PlayerHalfRaycaster
            }, ProcessResult.PlayerFailed);

            AddToMatrix(new[]
            {
                BallEvent.PlayerServe, BallEvent.PlayerHalfRaycaster, BallEvent.EnvironmentCollider
            }, ProcessResult.PlayerFailed);

            AddToMatrix(new[]
            {
                BallEvent.PlayerServe, BallEvent.PlayerHalfRaycaster, BallEvent.TableWire
            }, ProcessResult.PlayerFailed);

            AddToMatrix(new[]
            {
                BallEvent.BotServe, BallEvent.BotHalfRaycaster, BallEvent.BotHalfRaycaster
            }, ProcessResult.BotFailed);

            AddToMatrix(new[]
            {
                BallEvent.BotServe, BallEvent.BotHalfRaycaster, BallEvent.EnvironmentCollider
            }, ProcessResult.BotFailed);

            AddToMatrix(new[]
            {
                BallEvent.BotServe, BallEvent.BotHalfRaycaster, BallEvent.TableWire
            }, ProcessResult.BotFailed);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key. Two rules that give the same sequence after
        /// optional reversal would therefore make Start fail.
        /// </summary>
        private void AddToMatrix(BallEvent[] collisions, ProcessResult result, bool reverse = false)
        {
            if (reverse)
                collisions = collisions.Reverse().ToArray();
            collisionMatrix.Add(ArgsToString(collisions), result);
        }
    }
}
