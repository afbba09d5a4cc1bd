// Air hockey through the host's airhockey scene: goals, the puck's life and bounds, its
// bounce prediction, the LAN puck between two host processes, the older socket layer, and the
// players' settings and colours.
using System.Collections.Generic;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.SocketMessaging.Test;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Scene;
using static Tests.HostProcess;

namespace Tests
{
    public class AirhockeyTests
    {
        /// <summary>
        /// Path of the puck under the table; the scene commands address the same object as Washer.
        /// </summary>
        private const string Puck = "Table/Washer";

        /// <summary>
        /// Local position, relative to its parent Table, so the expected vectors below are in the
        /// table's frame, where the puck rests at height 0.83.
        /// </summary>
        private static Vector3 PuckPosition()
        {
            return Scene.Find(Puck).transform.localPosition;
        }

        [Fact]
        public void PuckInAGateScoresForTheOtherPlayer()
        {
            using (var scene = new Scene("airhockey"))
            {
                // The 0.2 s wait lets the scene run its first frames before the hit. A puck in
                // Gate2 scores for Player1 and one in Gate1 for Player2, each seen in the counter
                // text the scene printed.
                scene.Run("wait 0.2\nhit Gate2 Washer");
                Assert.True(scene.Printed("text Canvas/Counters/Player1Counter/Count: 1"));
                scene.Run("hit Gate1 Washer");
                Assert.True(scene.Printed("text Canvas/Counters/Player2Counter/Count: 1"));
            }
        }

        [Fact]
        public void GateIgnoresObjectsOffTheWasherLayer()
        {
            using (var scene = new Scene("airhockey"))
            {
                // The mallet clone and a wall enter the gates too; neither may raise a counter, so
                // no printed line may contain Count: 1.
                scene.Run("wait 0.2\nhit Gate2 Player2(Clone)\nhit Gate1 Table/Walls/WallLeft");
                Assert.DoesNotContain(scene.Lines, l => l.Contains("Count: 1"));
            }
        }

        [Fact]
        public void PuckDiesShowsItsParticleAndRespawnsAfterTwoSeconds()
        {
            using (var scene = new Scene("airhockey"))
            {
                // The two numbers are the x and z the puck comes back at. One second in, the puck
                // is hidden, its rigidbody is kinematic and the death particle exists.
                scene.Run("wait 0.2\ncall Washer Washer.DoWasherDeathRoutine 0.2,0.4\nwait 1");
                var renderer = Scene.Get<MeshRenderer>(Puck);
                Assert.NotNull(Scene.Find("DeathParticle(Clone)"));
                Assert.False(renderer.enabled);
                Assert.True(Scene.Get<Rigidbody>(Puck).isKinematic);

                // At 2.1 s, past the two-second respawn, the renderer and physics are back, the
                // particle is gone and the puck sits at (0.2, 0.83, 0.4): the given x and z at
                // table height.
                scene.Run("wait 1.1");
                Assert.True(renderer.enabled);
                Assert.Null(Scene.Find("DeathParticle(Clone)"));
                Assert.False(Scene.Get<Rigidbody>(Puck).isKinematic);
                Near(new Vector3(0.2f, 0.83f, 0.4f), PuckPosition());
            }
        }

        [Theory]
        [InlineData("0.5,1.1", 0.5f, 1.1f)]
        [InlineData("0.7,0", 0f, 0f)]
        public void PuckLeavingTheTableBoundsReturnsToCentre(string position, float x, float z)
        {
            using (var scene = new Scene("airhockey"))
            {
                // WasherToPosition places the puck at x,z, and 0.1 s later the bounds check has
                // run. Traced: (0.5, 1.1) lies within the bounds and stays, while x = 0.7 is past
                // the side wall, whose inner face is at x = 0.5 (see the prediction test), so the
                // puck goes back to (0, 0).
                scene.Run("wait 0.2\ncall Washer Washer.WasherToPosition " + position + "\nwait 0.1");
                Near(new Vector3(x, 0.83f, z), PuckPosition());
            }
        }

        [Theory]
        [InlineData(true, 1f)]
        [InlineData(false, 0f)]
        public void ResumeTakesTheSavedVelocityOnlyWhenAsked(bool useSaved, float speed)
        {
            using (var scene = new Scene("airhockey"))
            {
                // Velocity (1, 0, 0) is set and the puck paused at once, so it barely moves: after
                // 0.5 s it is still within 0.05 of the centre.
                scene.Run("wait 0.2\ncall Washer Washer.set_RbVelocity 1,0,0\ncall Washer Washer.Pause\nwait 0.5");
                Near(new Vector3(0f, 0.83f, 0f), PuckPosition(), 0.05f);
                // ReturnToCenter puts it back at the origin before Resume. With true the saved (1,
                // 0, 0) comes back; with false it stays still.
                scene.Run("call Washer Washer.ReturnToCenter\ncall Washer Washer.Resume " + useSaved + "\nwait 0.2");
                Near(new Vector3(speed, 0f, 0f), Scene.Get<Washer>(Puck).RbVelocity);
                // 0.2 s at speed 1 moves it to x = 0.2; at speed 0 it stays at x = 0, within 0.03.
                Near(new Vector3(speed * 0.2f, 0.83f, 0f), PuckPosition(), 0.03f);
            }
        }

        /// <summary>The puck sent off at (2, 0, 1) from the centre; frames run until its speed tracker has measured a step.</summary>
        private static Scene MovingPuck(out WasherTrajectoryPredictor predictor, out float speed, out Vector3 start)
        {
            // The caller owns the returned scene and disposes it. Set to (2, 0, 1), the puck moves
            // at √5 ≈ 2.24 units per second.
            var scene = new Scene("airhockey").Run("wait 0.2\ncall Washer Washer.set_RbVelocity 2,0,1\nwait 0.05");
            var tracker = Scene.Get<SpeedTracker>(Puck);
            // Up to ten more 16 ms frames until the tracker reports at least 1; the bound stops
            // the loop even if it never does.
            for (var i = 0; i < 10 && tracker.Velocity < 1f; i++)
            {
                scene.Run("wait 0.016");
            }
            predictor = Scene.Get<WasherTrajectoryPredictor>(Puck);
            // The speed comes from the tracker, not from √5, and the expected points in the
            // prediction tests are scaled by it.
            speed = tracker.Velocity;
            // World position, unlike PuckPosition's local one; the predictions are compared with
            // points built from it.
            start = Scene.Find(Puck).transform.position;
            return scene;
        }

        [Fact]
        public void PredictionBouncesOffTheWallTheSphereCastMeets()
        {
            using (MovingPuck(out var predictor, out var speed, out var start))
            {
                var direction = new Vector3(2f, 0f, 1f).normalized;
                // 0.5 s ahead is speed × 0.5, about 1.12 at √5, which carries the path past the
                // right wall from the start.
                var predicted = predictor.DoPredict(0.5f);

                // The puck (radius 0.05) meets the right wall's inner face x = 0.5 with its centre at
                // x = 0.45; the path goes on from that centre, reflected, for the rest of the distance.
                var travelled = (0.45f - start.x) / direction.x;
                // Worked example: with start.x = 0.1 and direction (0.894, 0, 0.447), travelled =
                // 0.35 / 0.894 ≈ 0.39, so the wall is met 0.39 × 0.447 ≈ 0.17 further along z.
                var atWall = new Vector3(0.45f, start.y, start.z + travelled * direction.z);
                // A wall facing along x flips only the x component. The remaining length, for
                // example 1.12 − 0.39 = 0.73, runs along (−0.894, 0, 0.447).
                var expected = atWall + new Vector3(-direction.x, 0f, direction.z) * (speed * 0.5f - travelled);
                Near(expected, predicted);
            }
        }

        [Fact]
        public void PredictionGoesStraightWhenNoWallIsWithinReach()
        {
            using (MovingPuck(out var predictor, out var speed, out var start))
            {
                // 0.1 s at about 2.24 covers about 0.22, less than the ≈ 0.39 to the wall in the
                // example above, so the path is a straight line.
                var predicted = predictor.DoPredict(0.1f);
                Near(start + new Vector3(2f, 0f, 1f).normalized * speed * 0.1f, predicted);

                // The puck's radius sphere follows it: the predicted spot is out of it, a touching puck there isn't.
                var sphere = Scene.Get<Radius>(Puck).SphereBounds;
                Assert.False(sphere.Contains(predicted));
                // Two spheres meet when their centres are no farther apart than their radii
                // summed. Here the centres are d = |predicted − start| apart, so missing at radius
                // d − 0.05 and meeting at d − 0.04 puts the puck sphere's radius between 0.04 and
                // 0.05.
                Assert.False(sphere.Intersect(new BoundsTool.SphereBounds { Position = predicted, Radius = Vector3.Distance(start, predicted) - 0.05f }));
                Assert.True(sphere.Intersect(new BoundsTool.SphereBounds { Position = predicted, Radius = Vector3.Distance(start, predicted) - 0.04f }));
            }
        }

        [Fact]
        public void PlayersCountersAndBotLevelsFollowTheSettings()
        {
            using (var scene = new Scene("airhockey"))
            {
                scene.Run("wait 0.2");
                // The mallets spawn on the table's centre line at z = −0.8 and z = 0.8, at height
                // 0.83.
                Assert.Equal(new Vector3(0f, 0.83f, -0.8f), Scene.Find("Player1(Clone)").transform.position);
                Assert.Equal(new Vector3(0f, 0.83f, 0.8f), Scene.Find("Player2(Clone)").transform.position);
                Assert.Equal(new Color(0.2f, 0.5f, 1f, 1f), Scene.Get<Image>("Counters/Player1Counter").color);
                Assert.Equal(new Color(1f, 0.3f, 0.2f, 1f), Scene.Get<Image>("Counters/Player2Counter").color);

                // The counters are dimmed to 0.3 alpha outside play and shown fully while the game
                // runs. ResumeGame and PauseGame switch the alpha with no frame run.
                var counters = Scene.Get<CanvasGroup>("Counters");
                Assert.Equal(0.3f, counters.alpha);
                scene.Run("call GameController GameController.ResumeGame");
                Assert.Equal(1f, counters.alpha);
                scene.Run("call GameController GameController.PauseGame");
                Assert.Equal(0.3f, counters.alpha);

                var bot = Scene.Get<BotLevelController>("BotLevelController");
                Assert.Equal(1f, bot.Speed);
                // Assigning the static setting changes the bot's values with no frame run: Veteran
                // gives speed 2.5 and threshold 0.15, against speed 1 at the starting level.
                Settings.CurrentBotLevel = BotLevelController.Level.Veteran;
                Assert.Equal(2.5f, bot.Speed);
                Assert.Equal(0.15f, bot.NearestTrasholdDistance);
            }
        }

        [Fact]
        public void SocketMessagesAreDecodedByTheirChannel()
        {
            using (var scene = new Scene("airhockey"))
            {
                // The client connects before any listener is added; each 0.3 s wait gives the
                // messages time to arrive.
                scene.Run("wait 0.2\ncall SocketServer AirHockeyClient.ConnectToServer\nwait 0.3");
                var handler = Scene.Get<MessageHandler>("SocketServer");
                var received = new List<string>();
                handler.OnPositionEvent.AddListener(v => received.Add("position " + v));
                handler.OnWasherPositionEvent.AddListener(v => received.Add("washer " + v));
                handler.OnWasherVelocity.AddListener((p, v) => received.Add("washer " + p + " " + v));
                handler.OnCommand.AddListener(c => received.Add("command " + c));
                // Each send arrives on its own event: the position and the washer position each
                // carry one Vector2, the combined send a position and a velocity, and the command
                // a byte. The listeners record each as text.
                scene.Run("call SocketServer AirHockeyClient.SendPosition 0.5,-1\n" +
                          "call SocketServer AirHockeyClient.SendWasherPosition 0.5,1.5\n" +
                          "call SocketServer AirHockeyClient.SendWasherPositionAndVelocity 0.1,0.2 3,4\n" +
                          "call SocketServer AirHockeyClient.SendByteCommand 2\nwait 0.3");
                // Vectors print with one decimal, as Unity's Vector2 formats them, so 0.5,-1 reads
                // (0.5, -1.0).
                Assert.Equal(new[] { "position (0.5, -1.0)", "washer (0.5, 1.5)", "washer (0.1, 0.2) (3.0, 4.0)", "command 2" }, received);

                // Destroyed (as when the scene unloads), the client frees its port for the next one.
                scene.DestroyAndBindItsPort("SocketServer", 7777);
            }
        }

        [Fact]
        public void OwnersPuckIsMirroredOnTheOtherSide()
        {
            using (var a = Player("127.0.0.12", LanPrefs))
            {
                // A searches 1.5 s before B, as two players never start on the same frame (requests sent
                // at the very same moment cross); A should own the game, but the owner is read from what each says.
                Do((a, "wait 1.5"));
                // After 1.5 s, A alone has opened its random-game dialog; B is started only then.
                Assert.True(a.Saw("RandomGameDialog/Message"));
                using (var b = Player("127.0.0.13", LanPrefs))
                {
                    // Allows up to 40 s for the two to pair up, both printing the Messages text at
                    // 0. Each quarter-second step runs a wait on both players.
                    Until(() => a.Saw("text Canvas/Messages: 0") && b.Saw("text Canvas/Messages: 0"), 40, a, b);
                    // Owner and guest are taken from the printed roles, not from the order of
                    // starting, and the other player must have started as guest.
                    var owner = a.Saw("Start as Owner") ? a : b;
                    var guest = owner == a ? b : a;
                    Assert.True(guest.Saw("Start as Guest"));

                    Do((owner, "call Washer Washer.WasherToPosition 0.3,-0.2"));
                    // The owner sets its puck to local (0.3, −0.2). After each quarter second the
                    // guest runs show Table/Washer, printing a fresh line, until one shows the
                    // puck with x and z negated, as mirrored on its side.
                    Until(() => guest.Saw("show Table/Washer: active at (-0.3, 0.8, 0.2)"), 15, (owner, ""), (guest, "show Table/Washer"));
                }
            }
        }

        [Fact]
        public void SocketServersKeepTheGameStateInStep()
        {
            // Empty prefs keep both players off the LAN search, and each socket layer connects to
            // the other's address.
            using (var a = Player("127.0.0.12", "", server: "127.0.0.13"))
            using (var b = Player("127.0.0.13", "", server: "127.0.0.12"))
            {
                // First, both players must report that the guest game has not started.
                Until(() => a.Saw("IsGuestStartedGame False") && b.Saw("IsGuestStartedGame False"), 30, a, b);
                // Both connect in the same step, then wait for their connect events and another
                // half second.
                Do((a, "call SocketServer AirHockeyClient.ConnectToServer"), (b, "call SocketServer AirHockeyClient.ConnectToServer"));
                Until(() => a.Saw("OnConnectEvent") && b.Saw("OnConnectEvent"), 15, a, b);
                Do((a, "wait 0.5"), (b, "wait 0.5"));

                // A's StartGame shows on B as a server state change, with IsGuestStartedGame True.
                Do((a, "call SocketServer RemoteServer.StartGame"));
                Until(() => b.Saw("IsGuestStartedGame True"), 10, a, b);
                Assert.True(b.Saw("Server stateChanged"));

                Do((b, "call SocketServer RemoteServer.SetGuestAsWasherOwner"));
                // A multi-line text matches consecutive printed lines. After B makes the guest the
                // washer owner, A must print the three state values in this order.
                Until(() => a.Saw("WasherOwner Guest\nIsOwnerStartedGame False\nIsGuestStartedGame True"), 10, a, b);
            }
        }

        /// <summary>
        /// An air hockey player on its own loopback address (its device name too), broadcasting to the other's;
        /// with the LAN game in its prefs it searches a random game, else it holds the socket layer, connecting to server.
        /// </summary>
        private static HostProcess Player(string address, string prefs, string server = null)
        {
            // Name and address are the same. The broadcast list holds both addresses, the player's
            // own included. A null server leaves the socket layer on the player's own address.
            return new HostProcess("airhockey", address, address, "127.0.0.12,127.0.0.13", prefs, server);
        }
    }
}
