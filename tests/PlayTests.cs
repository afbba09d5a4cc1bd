// Table tennis, single player: each part of the game played in the host's game scene as a player
// would (menu, gaze, taps, back button, ball contacts at the moment the ball meets the table or a
// racket), then the collision matrix that decides who failed.
using System;
using System.Linq;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Game;
using Ru.Mirefen.AirhockeyVR.IAP;
using Ru.Mirefen.PingPongVR;
using Ru.Mirefen.PingPongVR.Ball;
using Ru.Mirefen.PingPongVR.Ball.EventQueue;
using Ru.Mirefen.PingPongVR.Racket;
using Ru.Mirefen.ProjectileMotionPlugin;
using Ru.Mirefen.Utility.Math.Raycast;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Cursor = Ru.Mirefen.AirhockeyVR.Cursor;

namespace Tests
{
    /// <summary>
    /// Each test opens a fresh Scene in a using block, drives it with text commands through Run,
    /// and reads state back through the static readers below. Those readers look objects up by name
    /// or through singletons, so they only give meaningful values while a scene is open.
    /// </summary>
    public class PlayTests
    {
        /// <summary>
        /// The table surface height. Bounce compares the ball's next-frame height with it, and
        /// Landing measures the fall down to it.
        /// </summary>
        private const float Table = 0.76f;

        /// <summary>
        /// Read anew on each access, so the checks inside Until's loop see the newest frame.
        /// </summary>
        private static Vector3 Ball
        {
            get { return Scene.Find("Ball").transform.position; }
        }

        /// <summary>
        /// Bounce, Strike and Landing divide this by 60 to estimate one frame's movement, matching
        /// Until's 0.0167 s steps.
        /// </summary>
        private static Vector3 Velocity
        {
            get { return Scene.Get<Rigidbody>("Ball").velocity; }
        }

        private static GameController Game
        {
            get { return GameController.Instance; }
        }

        /// <summary>
        /// Copied into an array on each read, so Last() gives the newest event at that moment.
        /// </summary>
        private static BallEvent[] Events
        {
            get { return BallEventsQueue.Instance.Events.ToArray(); }
        }

        /// <summary>
        /// Player's score, then the bot's, e.g. "2:2", compared as a string.
        /// </summary>
        private static string Score
        {
            get { return Scene.Get<Text>("PlayerScore").text + ":" + Scene.Get<Text>("BotScore").text; }
        }

        /// <summary>The player's serve waits for the ball to be placed (after a serve its stage stays MakeHit).</summary>
        private static bool PlayerServing
        {
            get { return Scene.Get<PlayerServeMaker>("PlayerRacket").CurrentStage == PlayerServeMaker.Stage.BallPlacement; }
        }

        /// <summary>New Game in the menu, then the countdown: the player's serve begins.</summary>
        private static Scene NewGame()
        {
            // The 0.5 s lets the scene settle before the click. The 4.2 s covers the countdown,
            // after which NewGameCountsDownAndStartsTheGame finds the status at Game.
            return new Scene().Run("wait 0.5\nclick NewGameButton\nwait 4.2");
        }

        /// <summary>Runs frames until done (at most the given seconds) and says whether it came.</summary>
        private static bool Until(Scene scene, Func<bool> done, float seconds = 3f)
        {
            // At most seconds × 60 steps of 0.0167 s each, so the default 3 s allows 180 steps.
            // done is checked before every step, so a condition that is already true runs no
            // frames at all.
            for (var frame = 0; frame < seconds * 60f && !done(); frame++)
            {
                scene.Run("wait 0.0167");
            }
            // done is checked once more, so the result reflects the last frame that was run.
            return done();
        }

        /// <summary>The ball meets the table on one half (-1 the player's, 1 the bot's): the contact comes as it reaches the top.</summary>
        private static void Bounce(Scene scene, float side)
        {
            // Waits until the ball is on the requested half (negative z is the player's half) and
            // falling, and next frame it would be below the table. For example, y 0.78 with vy
            // −1.8 gives 0.78 − 0.03 = 0.75 < 0.76, so the contact fires one frame early instead
            // of the ball passing through the table.
            Assert.True(Until(scene, () => Math.Sign(Ball.z) == Math.Sign(side) && Ball.y + Velocity.y / 60f < Table && Velocity.y < 0f));
            scene.Run(side < 0f ? "hit PlayerHalfRaycaster" : "hit BotHalfRaycaster");
        }

        /// <summary>The ball reaches a racket on its wall and the contact comes.</summary>
        private static void Strike(Scene scene, string racket)
        {
            // Only the racket's z is used, as the plane of its wall.
            var z = Scene.Find(racket).transform.position.z;
            // Uses absolute values, so the same test works for both rackets' walls. For example,
            // with the racket at z 1.6, the ball at z 1.55 and vz 4, 1.55 + 0.067 ≥ 1.6, so the
            // hit is sent.
            Assert.True(Until(scene, () => Math.Abs(Ball.z + Velocity.z / 60f) >= Math.Abs(z)));
            scene.Run("hit " + racket);
        }

        /// <summary>The player's serve, both stages confirmed by a tap: the ball over the table's end, aimed straight ahead.</summary>
        private static void PlayerServe(Scene scene)
        {
            // The serve must first be in its placement stage, otherwise the taps would confirm
            // nothing.
            Assert.True(Until(scene, () => PlayerServing));
            // The first look places the ball. The second look, at height 0.76, lands on the table
            // in the player's half (negative z) and sets the aim. The 0.3 s waits come before each
            // tap.
            scene.Run("look 0 1.0 -1.47\nwait 0.3\ntap\nwait 0.1\nlook 0.05 0.76 -1.0\nwait 0.3\ntap");
        }

        /// <summary>Where the ball's flight from now first comes down to the table's height.</summary>
        private static Vector3 Landing()
        {
            // The flight is a projectile under gravity 9.81 with no drag, and the horizontal
            // velocity stays constant.
            var v = Velocity;
            var fall = Ball.y - Table;
            // This is the later root of y + vy·t − 4.905·t² = Table. For example, y 1.0 and vy 0
            // give a fall of 0.24 and t = √4.709 / 9.81 ≈ 0.221 s.
            var t = (v.y + (float)Math.Sqrt(v.y * v.y + 2f * 9.81f * fall)) / 9.81f;
            // Subtracting the fall puts the result exactly at table height, so only its x and z
            // carry information.
            return Ball + new Vector3(v.x, 0f, v.z) * t + Vector3.down * fall;
        }

        private static void AssertInZone(string zone, Vector3 point)
        {
            // Only the bounds' x and z are checked, with a 5 cm margin on each side. Height is
            // ignored because Landing always returns the table's height.
            var bounds = Scene.Get<TargetZone>(zone).CashedGlobalBounds;
            Assert.InRange(point.x, bounds.min.x - 0.05f, bounds.max.x + 0.05f);
            Assert.InRange(point.z, bounds.min.z - 0.05f, bounds.max.z + 0.05f);
        }

        /// <summary>Points by the plainest contacts: a serve fault by the server's side or the receiver missing it.</summary>
        private static void PlayPoint(Scene scene, bool playerWins)
        {
            // The contact sequence is chosen by whoever holds the serve.
            if (PlayerServing)
            {
                PlayerServe(scene);
                // If the serve bounces on both halves and then goes out, the bot missed and the
                // player scores. If it bounces only on the player's own half and then goes out,
                // the serve failed and the bot scores.
                scene.Run(playerWins ? "hit PlayerHalfRaycaster\nhit BotHalfRaycaster\nhit EnvironmentCollider" : "hit PlayerHalfRaycaster\nhit EnvironmentCollider");
                return;
            }
            // The bot serves on its own schedule, so this waits up to 5 s for its serve event
            // before sending any contacts.
            Assert.True(Until(scene, () => Events.Last() == BallEvent.BotServe, 5f));
            // If the serve bounces only on the bot's half and goes out, the player scores. If it
            // reaches the player's half and then goes out, the player missed it.
            scene.Run(playerWins ? "hit BotHalfRaycaster\nhit EnvironmentCollider" : "hit BotHalfRaycaster\nhit PlayerHalfRaycaster\nhit EnvironmentCollider");
        }

        [Fact]
        public void NewGameCountsDownAndStartsTheGame()
        {
            using (var scene = new Scene().Run("wait 0.5\nclick NewGameButton"))
            {
                // The click alone moves the game to GameStarting and counts one single-player
                // game, before any countdown frame runs.
                Assert.Equal(GameStatus.GameStarting, Game.CurrentStatus);
                Assert.Equal(1, FreeGameInfo.SinglePlayerCount);
                Assert.NotNull(Ru.Mirefen.AirhockeyVR.Analitics.GameWatcher.Instance.CurrentGame);
                scene.Run("wait 4.2");
                // Collects every Messages text printed since the scene began. The countdown must
                // therefore be exactly 3, 2, 1, 0, with no other message text.
                var countdown = scene.Lines.Where(l => l.StartsWith("text Canvas/Messages: ")).ToArray();
                Assert.Equal(new[] { "3", "2", "1", "0" }, countdown.Select(l => l.Substring(l.LastIndexOf(' ') + 1)));
                Assert.True(scene.Printed("sound fight on FightMusic"));
                Assert.Equal(GameStatus.Game, Game.CurrentStatus);
                // Once play starts, the countdown text is hidden.
                Assert.False(Scene.Find("Messages").activeSelf);
                Assert.True(PlayerServing);
            }
        }

        [Fact]
        public void ContactsDecideWhoScoresAndTheServePassesEveryTwoPoints()
        {
            using (var scene = NewGame())
            {
                var servers = "";
                for (var point = 0; point < 4; point++)
                {
                    // The server is recorded before each point is played.
                    servers += PlayerServing ? "P" : "B";
                    // Even points go to the player and odd points to the bot, giving 2:2 at the
                    // end.
                    PlayPoint(scene, point % 2 == 0);
                    // The wait gives the game a moment to score the point before the next
                    // PlayerServing read.
                    scene.Run("wait 0.1");
                }
                // "PPBB" shows the serve passes after two points.
                Assert.Equal("PPBB", servers);
                Assert.Equal("2:2", Score);
                Assert.True(scene.Printed("text Canvas/Score/PlayerScore: 1"));
                Assert.True(scene.Printed("text Canvas/Score/BotScore: 1"));
                Assert.True(scene.Printed("sound player_goal on PlayerGoal"));
                Assert.True(scene.Printed("sound bot_goal on BotGoal"));
                // After four points the serve is back with the player.
                Assert.True(PlayerServing);
            }
        }

        [Theory]
        [InlineData(true, "You win")]
        [InlineData(false, "You lose")]
        public void FirstToSevenWinsAndANewGameIsOffered(bool playerWins, string message)
        {
            using (var scene = NewGame())
            {
                // Plays until the game leaves Game. Every third point, starting with the first,
                // goes to the side that should lose.
                for (var point = 0; Game.CurrentStatus == GameStatus.Game; point++)
                {
                    // When the player is meant to win, points 0, 3, 6 and 9 are lost and the rest
                    // are won. Point 10 brings the seventh win, giving 7:4.
                    PlayPoint(scene, point % 3 == 0 ? !playerWins : playerWins);
                    scene.Run("wait 0.1");
                }
                Assert.Equal(playerWins ? "7:4" : "4:7", Score);
                Assert.Equal(GameStatus.GameEnding, Game.CurrentStatus);
                // At game end the time scale returns to 1.
                Assert.Equal(1f, Time.timeScale);
                Assert.True(scene.Printed("text Canvas/Messages: " + message));
                Assert.True(scene.Printed("analytics: gameResult"));
                Assert.True(Scene.Find("Dialog").activeSelf);
                Assert.Equal("play_new_game_offering", Scene.Get<AdvancedUI.Localization.LocalizedText>("Message").Key);
                // Counted before the choice, so the No branch can prove exactly one more MenuMusic
                // line was printed.
                var menuTracks = scene.Lines.Count(l => l.EndsWith(" on MenuMusic"));
                // Yes before the menu comes back (3 s after the end): the new countdown runs on. No: the menu opens.
                scene.Run(playerWins ? "wait 1\nclick YesButton\nwait 3.5" : "wait 3.1\nclick NoButton\nwait 2.5");
                Assert.True(scene.Printed(playerWins ? "sound win on EndGameMusic" : "sound lose on EndGameMusic"));
                if (playerWins)
                {
                    // Yes restarts the countdown with the score reset.
                    Assert.Equal(GameStatus.GameStarting, Game.CurrentStatus);
                    Assert.True(Scene.Find("Messages").activeSelf);
                    Assert.Equal("0:0", Score);
                    return;
                }
                // No returns to the menu, switches the music mixer to its Menu snapshot and plays
                // one more menu track.
                Assert.Equal(GameStatus.Menu, Game.CurrentStatus);
                Assert.Equal("Menu", Scene.Get<BackMusicMixer>("BackMusic").Mixer.currentSnapshot.name);
                Assert.Equal(menuTracks + 1, scene.Lines.Count(l => l.EndsWith(" on MenuMusic")));
            }
        }

        [Fact]
        public void PlayerServesByGazeAndTap()
        {
            using (var scene = NewGame())
            {
                var serve = Scene.Get<PlayerServeMaker>("PlayerRacket");
                Assert.True(Scene.Find("SelectServicePositionUI").activeSelf);
                // Holding the gaze for 3 s at the placement point moves the serve on to aiming
                // without a tap, with the ball left exactly at the gaze point.
                scene.Run("look 0.1 1.0 -1.47\nwait 3");
                Assert.Equal(PlayerServeMaker.Stage.PositionTarget, serve.CurrentStage);
                Assert.True(Vector3.Distance(new Vector3(0.1f, 1f, -1.47f), Ball) < 0.001f);
                Assert.True(Vector3.Distance(Ball, Scene.Find("BallPlacementIndicator").transform.position) < 0.001f);
                Assert.True(Scene.Find("SelectServiceDirectionUI").activeSelf);
                Assert.True(scene.Printed("text Canvas/SelectServiceDirectionUI/Text: Look where to serve"));

                scene.Run("look 0.1 0.76 -0.9\nwait 0.5");
                var target = Scene.Find("UserServeTarget").transform.position;
                // The aim target follows the gaze's x and z to two decimals.
                Assert.Equal(0.1f, target.x, 2);
                Assert.Equal(-0.9f, target.z, 2);
                var path = Scene.Get<LineRenderer>("Ball");
                // Reads back the path drawn by the ball's LineRenderer. It must start at the ball
                // and pass within 1 cm of the target.
                var drawn = Enumerable.Range(0, path.positionCount).Select(path.GetPosition).ToArray();
                Assert.Equal(Ball, drawn[0]);
                Assert.Contains(drawn, p => Vector3.Distance(p, target) < 0.01f);
                scene.Run("tap");

                Assert.Equal(PlayerServeMaker.Stage.MakeHit, serve.CurrentStage);
                Assert.Equal(BallEvent.PlayerServe, Events.Last());
                // After the tap the aiming path is cleared and the direction UI is hidden.
                Assert.Equal(0, path.positionCount);
                Assert.False(Scene.Find("SelectServiceDirectionUI").activeSelf);
                var raycasters = QuadRaycasterStorage.Instance.RaycastersForUserServe.Cast<IRaycastable>().ToArray();
                // Predicts the ball's flight from its state right after the tap, against the
                // raycasters used for the player's serve.
                var flight = ProjectilePredictor.PredictWithEndOnBounce(Ball, Velocity, raycasters, 1f, 0.06666667f, 3);
                // A proper serve bounces on the player's half, then on the bot's half, then
                // reaches the bot's wall.
                Assert.Equal(new[] { PingPongQuadRaycaster.RaycasterCode.PlayerHalf, PingPongQuadRaycaster.RaycasterCode.BotHalf, PingPongQuadRaycaster.RaycasterCode.BotWall },
                    flight.Collisions.Select(c => c.Code()));
                // The first landing matches the aimed z to one decimal.
                Assert.Equal(target.z, Landing().z, 1);
                Assert.True(Scene.Get<BoxCollider>("Ball").enabled);
            }
        }

        [Fact]
        public void BotServesWithARandomVariation()
        {
            using (var scene = NewGame())
            {
                // Two points won by the player hand the serve to the bot.
                PlayPoint(scene, true);
                PlayPoint(scene, true);
                var serve = Scene.Get<RacketServeMaker>("BotRacket");
                Assert.True(Until(scene, () => Events.Last() == BallEvent.BotServe, 5f));
                // Single fails if no serve variation, or more than one, lies within 10 cm of the
                // ball, so this checks the ball started from exactly one variation.
                var variation = serve.ServeVariations.Single(v => Vector3.Distance(v.BallPosition, Ball) < 0.1f);
                Assert.True(Vector3.Distance(variation.BallPosition, Scene.Find("BotRacket").transform.position) < 0.05f);
                Assert.True(Scene.Get<Animator>("BotRacket/Model").GetBool("Hit"));
                // The speed must fall within the serve's force range, with 1 cm/s of slack at the
                // lower end.
                Assert.InRange(Velocity.magnitude, serve.ForceRange.x - 0.01f, serve.ForceRange.y);
                Assert.Equal(variation.BouncePosition.x, Landing().x, 1);
                Assert.Equal(variation.BouncePosition.z, Landing().z, 1);
                scene.Run("wait 1");
                // One second after the serve the racket is back at its base.
                Assert.True(Vector3.Distance(serve.BasePosition, Scene.Find("BotRacket").transform.position) < 0.01f);
            }
        }

        [Fact]
        public void BotMovesToThePredictedPointAndReturnsIntoThePlayersZone()
        {
            using (var scene = NewGame())
            {
                var energy = Scene.Get<Slider>("BotEnergyIndicator");
                // The bot starts with full energy, and its strike spends some.
                Assert.Equal(1f, energy.value);
                PlayerServe(scene);
                Bounce(scene, -1f);
                Bounce(scene, 1f);
                Strike(scene, "BotRacket");
                var racket = Scene.Find("BotRacket").transform.position;
                // The bot must already be near where the ball arrived, which shows it moved to the
                // predicted point beforehand.
                Assert.True(Vector3.Distance(racket, Ball) < 0.15f, "the bot waited where the ball came: " + racket + " " + Ball);
                Assert.True(energy.value < 1f);
                Assert.Equal(BallEvent.BotRacket, Events.Last());
                // Negative z is toward the player, so this checks a fast return.
                Assert.True(Velocity.z < -3f);
                AssertInZone("PlayerTargetZone", Landing());
                // From the hit it goes straight back to its base, never past it.
                var home = Scene.Get<RacketBotController>("BotRacket").BasePosition;
                // Tracks the racket's largest distance from the hit point over 60 frames, about
                // one second. Any overshoot past the base would make that distance exceed the
                // distance from the hit point to the base; 1e-4 allows for float error.
                var farthest = 0f;
                for (var i = 0; i < 60; i++)
                {
                    scene.Run("wait 0.0167");
                    farthest = Math.Max(farthest, Vector3.Distance(racket, Scene.Find("BotRacket").transform.position));
                }
                Assert.True(farthest <= Vector3.Distance(racket, home) + 1e-4f, "the racket went past its base by " + (farthest - Vector3.Distance(racket, home)));
                scene.Run("wait 4");
                // Four seconds later the energy has refilled to full.
                Assert.Equal(1f, energy.value);
            }
        }

        [Fact]
        public void PlayerRacketFollowsTheGazeAndReturnsIntoTheBotsZone()
        {
            using (var scene = NewGame())
            {
                var racket = Scene.Find("PlayerRacket").transform;
                PlayerServe(scene);
                Bounce(scene, -1f);
                // Shortly after the ball's first bounce, a point on the plane z 1.6 is highlighted
                // and made visible.
                scene.Run("wait 0.1");
                var highlighter = Scene.Find("TargetHighlighter").transform.position;
                Assert.Equal(1.6f, highlighter.z, 2);
                Assert.True(Scene.Get<MeshRenderer>("TargetHighlighter").material.GetFloat("_Alpha") > 0f);
                Bounce(scene, 1f);
                Strike(scene, "BotRacket");
                // The highlighted point is compared with the ball's position at the bot's strike.
                Assert.True(Vector3.Distance(highlighter, Ball) < 0.1f, "the highlighted point is where the ball came: " + highlighter + " " + Ball);
                Bounce(scene, -1f);
                Strike(scene, "PlayerRacket");
                Assert.Equal(BallEvent.PlayerRacket, Events.Last());
                // Positive z is toward the bot.
                Assert.True(Velocity.z > 3f);
                AssertInZone("BotTargetZone", Landing());

                scene.Run("look -0.3 1.1 -1.6\nwait 1");
                // The racket follows the gaze point to within 5 mm after 1 s, and tilts from
                // vertical toward the ball.
                Assert.True(Vector3.Distance(new Vector3(-0.3f, 1.1f, -1.6f), racket.position) < 0.005f);
                Assert.True(Vector3.Angle(Vector3.up, racket.up) > 1f, "turned toward the ball");
                var alpha = Scene.Get<RacketPlayerAlpha>("PlayerRacket");
                Assert.Equal(1f, alpha.Alpha);
                // While the gaze is on the menu button the cursor shows and the racket fades to
                // its minimum alpha. Leaving the button restores full alpha.
                scene.Run("enter GameMenuButton\nwait 0.5");
                Assert.True(Cursor.Instance.Visibility);
                Assert.Equal(alpha.MinAlpha, alpha.Alpha);
                scene.Run("exit\nwait 0.5");
                Assert.Equal(1f, alpha.Alpha);
            }
        }

        [Fact]
        public void BackButtonPausesResumesAndStops()
        {
            using (var scene = NewGame())
            {
                // Back pauses the game and stops the serve in progress.
                scene.Run("back");
                Assert.Equal(GameStatus.Pause, Game.CurrentStatus);
                Assert.True(Scene.Find("Dialog").activeSelf);
                Assert.Equal("game_is_paused", Scene.Get<AdvancedUI.Localization.LocalizedText>("Message").Key);
                Assert.False(Scene.Get<PlayerServeMaker>("PlayerRacket").IsServing);
                // No resumes the game, and the serve waits for placement again.
                scene.Run("click NoButton\nwait 0.5");
                Assert.Equal(GameStatus.Game, Game.CurrentStatus);
                Assert.True(PlayerServing);
                // The first back opens the pause dialog and the second closes it, so the game runs
                // on.
                scene.Run("back\nwait 0.5\nback\nwait 0.5");
                Assert.Equal(GameStatus.Game, Game.CurrentStatus);
                // The in-game menu button also pauses the game and opens its drop-down.
                scene.Run("click GameMenuButton\nwait 0.5");
                Assert.Equal(GameStatus.Pause, Game.CurrentStatus);
                Assert.False(Scene.Get<Ru.Mirefen.AirhockeyVR.UI.AnimatedVerticalLayout>("GameMenuDrop").IsClosed);
                // The menu is closed, back opens the dialog, and Yes stops the game and sends its
                // result.
                scene.Run("click GameMenuButton\nwait 0.5\nback\nwait 0.5\nclick YesButton\nwait 0.5");
                Assert.Equal(GameStatus.Menu, Game.CurrentStatus);
                Assert.True(scene.Printed("analytics: gameResult"));
                // Back at the menu, back asks the platform to confirm quitting.
                scene.Run("back");
                Assert.True(scene.Printed("OVRPlugin: platform UI ConfirmQuit shown"));
            }
        }

        [Fact]
        public void GameSpeedGrowsDuringPlayAndResets()
        {
            using (var scene = NewGame())
            {
                // Captured after the countdown: the current level's starting scale.
                var baseScale = Time.timeScale;
                PlayerServe(scene);
                scene.Run("wait 9.5");
                // The speed-up compounds, with one 1 % step by 9.5 s after the serve.
                Assert.Equal(baseScale * 1.01f, Time.timeScale, 4);
                scene.Run("wait 10");
                // A second step within 10 s more gives 1.01 × 1.01 = 1.0201.
                Assert.Equal(baseScale * 1.0201f, Time.timeScale, 4);
                // The bot's animation speed multiplier is the inverse of the time scale, so their
                // product stays 1.
                Assert.Equal(1f / Time.timeScale, Scene.Get<Animator>("BotRacket/Model").GetFloat("SpeedMultiplier"), 4);
                // A player serve fault makes the score 0:1, and the scale resets to the level's
                // base.
                scene.Run("hit PlayerHalfRaycaster\nhit EnvironmentCollider");
                Assert.Equal("0:1", Score);
                Assert.Equal(baseScale, Time.timeScale, 4);
                scene.Run("back\nwait 0.5\nclick YesButton\nwait 0.5");
                Assert.Equal(1f, Time.timeScale);
                // The next game starts again from the level's scale.
                scene.Run("click NewGameButton\nwait 4.2");
                Assert.Equal(baseScale, Time.timeScale, 4);
                scene.Run("back\nwait 0.5\nclick YesButton\nwait 0.5");
                // Choosing the LAN game switches to the multiplayer scale, 0.8.
                scene.Run("enter GameSettingsButton\nwait 1\nclick LanGameItem\nexit\nwait 0.5");
                Assert.True(Settings.IsMultiPlayer);
                Assert.Equal(0.8f, Time.timeScale, 4);
                // A network game ends (1) and the next is about to start: the multiplayer scale again.
                var network = Ru.Mirefen.AirhockeyVR.Networking.GameController.NetworkGameControllerBehaviour.Instance;
                // Firing the network controller's finish and pre-start events directly must leave
                // the 0.8 scale in place.
                network.OnGameFinish.Invoke(PlayerType.Player1);
                network.OnPreGameStart.Invoke();
                Assert.Equal(0.8f, Time.timeScale, 4);
            }
        }

        [Fact]
        public void EachDifficultyLoadsItsData()
        {
            using (var scene = new Scene().Run("wait 0.5"))
            {
                var apply = Scene.Get<RacketBotLevelApply>("BotRacket");
                var previous = 0f;
                // Levels are selected in this order, and each one's bot move speed must be
                // strictly higher than the previous one's.
                foreach (var level in new[] { "Begginer", "Easy", "Medium", "Veteran", "Godlike" })
                {
                    scene.Run("enter DifficultyButton\nwait 1.5\nclick " + level + "Item\nexit\nwait 0.5");
                    // The level's stored data, loaded from Resources, is compared with what the
                    // scene applied.
                    var data = Resources.Load<BotLevelStorage>("DifficultySettings/" + level);
                    Assert.Equal(level, Settings.CurrentBotLevel.ToString());
                    Assert.Equal(data.TimeScale, Time.timeScale);
                    Assert.Equal(data.BotMoveSpeed, Scene.Get<RacketBotSettings>("BotRacket").MoveSpeed);
                    Assert.Equal(data.RacketColliderSize, Scene.Get<BoxCollider>("BotRacket").size);
                    Assert.Equal(data.Energy.MaxValue, apply.CurrentLevel.Energy.MaxValue);
                    Assert.True(data.BotMoveSpeed > previous);
                    previous = data.BotMoveSpeed;
                }
            }
        }

        [Fact]
        public void TargetPointMarksTheGazeGreenOnTheBotsHalfAndRedOnItsWall()
        {
            // Enables the marker's rendering, then gazes at a point on the table in the bot's half
            // (positive z).
            using (var scene = new Scene().Run("wait 0.5\ncall TargetPoint TargetPointRender.set_Render true\nlook 0.2 0.76 0.7\nwait 0.1"))
            {
                var marker = Scene.Get<MeshRenderer>("TargetPoint");
                Assert.True(Vector3.Distance(new Vector3(0.2f, 0.76f, 0.7f), marker.transform.position) < 0.001f);
                Assert.Equal(Color.green, marker.material.GetColor("_Color"));
                scene.Run("look 0.2 1.5 1.6\nwait 0.1");
                Assert.True(Vector3.Distance(new Vector3(0.2f, 1.5f, 1.6f), marker.transform.position) < 0.001f);
                // A gaze point at height 1.5 and z 1.6, off the table's surface, turns the marker
                // red.
                Assert.Equal(Color.red, marker.material.GetColor("_Color"));
            }
        }

        /// <summary>The collision matrix: after a serve, the last three contacts say who failed (or nobody yet).</summary>
        [Theory]
        [InlineData("PlayerServe", "PlayerHalfRaycaster PlayerHalfRaycaster", "0:1")]
        [InlineData("BotServe", "BotHalfRaycaster BotHalfRaycaster", "1:0")]
        [InlineData("PlayerServe", "PlayerHalfRaycaster BotHalfRaycaster", "0:0")]
        [InlineData("BotServe", "BotHalfRaycaster PlayerHalfRaycaster PlayerRacket BotHalfRaycaster BotRacket PlayerHalfRaycaster", "0:0")]
        public void CollisionMatrixDecidesWhoFailed(string serve, string contacts, string score)
        {
            using (var scene = NewGame())
            {
                // Pushes the serve event straight into the queue, so the contacts after it are
                // judged without a real serve flight.
                scene.Run("call PlayWorld BallEventsQueue.ProvokeEvent " + serve);
                foreach (var contact in contacts.Split(' '))
                {
                    scene.Run("hit " + contact);
                }
                // Two bounces on the server's own half cost the server a point. A proper serve, or
                // the longer rally in the last case, decides nothing yet.
                Assert.Equal(score, Score);
            }
        }
    }
}
