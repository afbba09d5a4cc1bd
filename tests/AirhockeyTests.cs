// Air hockey jobs J25-J30 through the host's airhockey scene: goals, the puck's life and bounds, its
// bounce prediction, the LAN puck between two host processes, the older socket layer, and the
// players' settings and colours.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.SocketMessaging.Test;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AirhockeyTests
    {
        private const string Puck = "Table/Washer";

        private static Vector3 PuckPosition()
        {
            return Scene.Find(Puck).transform.localPosition;
        }

        private static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
        {
            Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void PuckInAGateScoresForTheOtherPlayer()
        {
            using (var scene = new Scene("airhockey"))
            {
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
                scene.Run("wait 0.2\nhit Gate2 Player2(Clone)\nhit Gate1 Table/Walls/WallLeft");
                Assert.DoesNotContain(scene.Lines, l => l.Contains("Count: 1"));
            }
        }

        [Fact]
        public void PuckDiesShowsItsParticleAndRespawnsAfterTwoSeconds()
        {
            using (var scene = new Scene("airhockey"))
            {
                scene.Run("wait 0.2\ncall Washer Washer.DoWasherDeathRoutine 0.2,0.4\nwait 1");
                var renderer = Scene.Get<MeshRenderer>(Puck);
                Assert.NotNull(Scene.Find("DeathParticle(Clone)"));
                Assert.False(renderer.enabled);
                Assert.True(Scene.Get<Rigidbody>(Puck).isKinematic);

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
        [InlineData("0,-1.3", 0f, 0f)]
        public void PuckLeavingTheTableBoundsReturnsToCentre(string position, float x, float z)
        {
            using (var scene = new Scene("airhockey"))
            {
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
                scene.Run("wait 0.2\ncall Washer Washer.set_RbVelocity 1,0,0\ncall Washer Washer.Pause\nwait 0.5");
                Near(new Vector3(0f, 0.83f, 0f), PuckPosition(), 0.05f);
                scene.Run("call Washer Washer.ReturnToCenter\ncall Washer Washer.Resume " + useSaved + "\nwait 0.2");
                Near(new Vector3(speed, 0f, 0f), Scene.Get<Washer>(Puck).RbVelocity);
                Near(new Vector3(speed * 0.2f, 0.83f, 0f), PuckPosition(), 0.03f);
            }
        }

        /// <summary>The puck sent off at (2, 0, 1) from the centre; frames run until its speed tracker has measured a step.</summary>
        private static Scene MovingPuck(out WasherTrajectoryPredictor predictor, out float speed)
        {
            var scene = new Scene("airhockey").Run("wait 0.2\ncall Washer Washer.set_RbVelocity 2,0,1\nwait 0.05");
            var tracker = Scene.Get<SpeedTracker>(Puck);
            for (var i = 0; i < 10 && tracker.Velocity < 1f; i++)
            {
                scene.Run("wait 0.016");
            }
            predictor = Scene.Get<WasherTrajectoryPredictor>(Puck);
            speed = tracker.Velocity;
            return scene;
        }

        [Fact]
        public void PredictionBouncesOffTheWallTheSphereCastMeets()
        {
            WasherTrajectoryPredictor predictor;
            float speed;
            using (MovingPuck(out predictor, out speed))
            {
                var start = Scene.Find(Puck).transform.position;
                var direction = new Vector3(2f, 0f, 1f).normalized;
                var predicted = predictor.DoPredict(0.5f);

                // The puck (radius 0.05) meets the right wall's inner face x = 0.5 with its centre at
                // x = 0.45; the path goes on from the wall point, reflected, for the rest of the distance.
                var travelled = (0.45f - start.x) / direction.x;
                var wallPoint = new Vector3(0.5f, start.y, start.z + travelled * direction.z);
                var expected = wallPoint + new Vector3(-direction.x, 0f, direction.z) * (speed * 0.5f - travelled);
                Near(expected, predicted);
            }
        }

        [Fact]
        public void PredictionGoesStraightWhenNoWallIsWithinReach()
        {
            WasherTrajectoryPredictor predictor;
            float speed;
            using (MovingPuck(out predictor, out speed))
            {
                var start = Scene.Find(Puck).transform.position;
                var predicted = predictor.DoPredict(0.1f);
                Near(start + new Vector3(2f, 0f, 1f).normalized * speed * 0.1f, predicted);

                // The puck's radius sphere follows it: the predicted spot is out of it, a touching puck there isn't.
                var sphere = Scene.Get<Radius>(Puck).SphereBounds;
                Assert.False(sphere.Contains(predicted));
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
                Assert.Equal(new Vector3(0f, 0.83f, -0.8f), Scene.Find("Player1(Clone)").transform.position);
                Assert.Equal(new Vector3(0f, 0.83f, 0.8f), Scene.Find("Player2(Clone)").transform.position);
                Assert.Equal(new Color(0.2f, 0.5f, 1f, 1f), Scene.Get<Image>("Counters/Player1Counter").color);
                Assert.Equal(new Color(1f, 0.3f, 0.2f, 1f), Scene.Get<Image>("Counters/Player2Counter").color);

                var counters = Scene.Get<CanvasGroup>("Counters");
                Assert.Equal(0.3f, counters.alpha);
                scene.Run("call GameController GameController.ResumeGame");
                Assert.Equal(1f, counters.alpha);
                scene.Run("call GameController GameController.PauseGame");
                Assert.Equal(0.3f, counters.alpha);

                var bot = Scene.Get<BotLevelController>("BotLevelController");
                Assert.Equal(1f, bot.Speed);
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
                scene.Run("wait 0.2\ncall SocketServer AirHockeyClient.ConnectToServer\nwait 0.3");
                var handler = Scene.Get<MessageHandler>("SocketServer");
                var received = new List<string>();
                handler.OnPositionEvent.AddListener(v => received.Add("position " + v));
                handler.OnWasherPositionEvent.AddListener(v => received.Add("washer " + v));
                handler.OnWasherVelocity.AddListener((p, v) => received.Add("washer " + p + " " + v));
                handler.OnCommand.AddListener(c => received.Add("command " + c));
                scene.Run("call SocketServer AirHockeyClient.SendPosition 0.5,-1\n" +
                          "call SocketServer AirHockeyClient.SendWasherPosition 0.5,1.5\n" +
                          "call SocketServer AirHockeyClient.SendWasherPositionAndVelocity 0.1,0.2 3,4\n" +
                          "call SocketServer AirHockeyClient.SendByteCommand 2\nwait 0.3");
                Assert.Equal(new[] { "position (0.5, -1.0)", "washer (0.5, 1.5)", "washer (0.1, 0.2) (3.0, 4.0)", "command 2" }, received);
            }
        }

        [Fact]
        public void OwnersPuckIsMirroredOnTheOtherSide()
        {
            using (var a = new HostProcess("127.0.0.12", multiPlayer: true))
            {
                // A searches 1.5 s before B, as two players never start on the same frame (requests sent
                // at the very same moment cross); A should own the game, but the owner is read from what each says.
                Assert.True(SpinUntil(() => a.Printed("RandomGameDialog/Message"), 30));
                Until(() => false, 1.5, a);
                using (var b = new HostProcess("127.0.0.13", multiPlayer: true))
                {
                    Assert.True(Until(() => a.Printed("text Canvas/Messages: 0") && b.Printed("text Canvas/Messages: 0"), 40, a, b), a + "\n---\n" + b);
                    var owner = a.Printed("Start as Owner") ? a : b;
                    var guest = owner == a ? b : a;
                    Assert.True(guest.Printed("Start as Guest"));

                    owner.Run("call Washer Washer.WasherToPosition 0.3,-0.2");
                    guest.EachStep = "show Table/Washer";
                    Assert.True(Until(() => guest.Printed("show Table/Washer: active at (-0.3, 0.8, 0.2)"), 15, a, b));
                }
            }
        }

        [Fact]
        public void SocketServersKeepTheGameStateInStep()
        {
            using (var a = new HostProcess("127.0.0.12", server: "127.0.0.13"))
            using (var b = new HostProcess("127.0.0.13", server: "127.0.0.12"))
            {
                Assert.True(Until(() => a.Printed("IsGuestStartedGame False") && b.Printed("IsGuestStartedGame False"), 30, a, b), a + "\n---\n" + b);
                a.Run("call SocketServer AirHockeyClient.ConnectToServer");
                b.Run("call SocketServer AirHockeyClient.ConnectToServer");
                Assert.True(Until(() => a.Printed("OnConnectEvent") && b.Printed("OnConnectEvent"), 15, a, b), a + "\n---\n" + b);
                Until(() => false, 0.5, a, b);

                a.Run("call SocketServer RemoteServer.StartGame");
                Assert.True(Until(() => b.Printed("IsGuestStartedGame True"), 10, a, b), a + "\n---\n" + b);
                Assert.True(b.Printed("Server stateChanged"));

                b.Run("call SocketServer RemoteServer.SetGuestAsWasherOwner");
                Assert.True(Until(() => a.Printed("WasherOwner Guest\nIsOwnerStartedGame False\nIsGuestStartedGame True"), 10, a, b), a + "\n---\n" + b);
            }
        }

        private static bool SpinUntil(Func<bool> condition, double seconds)
        {
            return SpinWait.SpinUntil(() => { Thread.Sleep(50); return condition(); }, TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Runs the players' frames 0.2 s at a time, in step (each answers with a show line), until the
        /// condition holds or the time is up.
        /// </summary>
        private static bool Until(Func<bool> condition, double seconds, params HostProcess[] players)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                {
                    return false;
                }
                var counts = players.Select(p => p.Count("show Table: ")).ToArray();
                foreach (var player in players)
                {
                    player.Run("wait 0.2\n" + (player.EachStep != null ? player.EachStep + "\n" : "") + "show Table");
                }
                for (var i = 0; i < players.Length; i++)
                {
                    var player = players[i];
                    var count = counts[i];
                    SpinUntil(() => player.Count("show Table: ") > count, 10);
                }
            }
            return true;
        }

        /// <summary>An airhockey host process on its own loopback address, driven through its standard input.</summary>
        private sealed class HostProcess : IDisposable
        {
            private readonly Process process;
            private readonly List<string> lines = new List<string>();
            private readonly string prefs = Path.GetTempFileName();

            /// <summary>Multiplayer (the game type in its PlayerPrefs) builds the LAN lobby; else the socket layer, connecting to server.</summary>
            public HostProcess(string address, bool multiPlayer = false, string server = null)
            {
                if (multiPlayer)
                {
                    PlayerPrefs.FilePath = prefs;
                    Settings.CurrentGameType = Settings.GameType.MultiPlayer;
                    PlayerPrefs.FilePath = null;
                }
                var start = new ProcessStartInfo("dotnet")
                {
                    WorkingDirectory = AppContext.BaseDirectory,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                };
                foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--scene", "airhockey", "--prefs", prefs,
                                            "--address", address, "--broadcast", "127.0.0.12,127.0.0.13", "--device", address })
                {
                    start.ArgumentList.Add(arg);
                }
                if (server != null)
                {
                    start.Environment["AIRHOCKEY_SERVER"] = server;
                }
                process = Process.Start(start);
                process.OutputDataReceived += (sender, e) =>
                {
                    if (e.Data != null)
                    {
                        lock (lines)
                        {
                            lines.Add(e.Data);
                        }
                    }
                };
                process.BeginOutputReadLine();
            }

            /// <summary>A command the test sends along with each step.</summary>
            public string EachStep { get; set; }

            public void Run(string commands)
            {
                process.StandardInput.WriteLine(commands);
                process.StandardInput.Flush();
            }

            /// <summary>How many times the text was printed; a text with line breaks matches consecutive lines.</summary>
            public int Count(string text)
            {
                lock (lines)
                {
                    var parts = text.Split('\n');
                    return Enumerable.Range(0, Math.Max(0, lines.Count - parts.Length + 1))
                        .Count(i => parts.Select((p, j) => lines[i + j].Contains(p)).All(x => x));
                }
            }

            public bool Printed(string text)
            {
                return Count(text) > 0;
            }

            /// <summary>What it printed, less the spruces' per-frame sway log, for a failure's message.</summary>
            public override string ToString()
            {
                lock (lines)
                {
                    return string.Join("\n", lines.Where(l => !float.TryParse(l, out _) && !l.StartsWith("show Table: ")));
                }
            }

            public void Dispose()
            {
                try
                {
                    Run("quit");
                }
                catch (IOException)
                {
                }
                // Its sockets must be closed before the next test binds the same addresses.
                if (!process.WaitForExit(15000))
                {
                    process.Kill();
                    process.WaitForExit();
                }
                process.Dispose();
                File.Delete(prefs);
            }
        }
    }
}
