// The air hockey scene ("airhockey"), built in code as the scene file would hold it: the table with
// its walls and gates, the puck, the players made from their prefabs with their colours and
// counters, the bot levels, the game controllers, the debug overlay and tools, spruces around, and the
// projectile preview beside the table.
// Its network layer follows the game type the player chose (PlayerPrefs): single player holds the
// older socket client and server with its debugger; multiplayer holds the LAN lobby, searching for a
// random game at once (the LAN transport and the socket layer can't share the process's events).
using System;
using MyNamespace;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Networking;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.AirhockeyVR.UI;
using Ru.Mirefen.ProjectileMotionPlugin.Test;
using Ru.Mirefen.SocketMessaging.Test;
using Ru.Mirefen.SocketMessaging.Tools;
using Ru.Mirefen.Tools;
using Ru.Mirefen.Utility.Math;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using PlayerType = Ru.Mirefen.AirhockeyVR.PlayerType;
using static Host.SceneKit;

namespace Host
{
    public static class AirhockeyScene
    {
        /// <summary>The project's layers the air hockey code names.</summary>
        public const int WasherLayer = 10;
        public const int PlayerLayer = 11;

        /// <summary>The table's surface height in its own frame, where the puck slides (NetworkWasher's fixed height).</summary>
        public const float SurfaceHeight = 0.83f;

        /// <summary>
        /// Setting: the address the older socket client connects to (environment variable
        /// AIRHOCKEY_SERVER); default this process's own loopback address, where its own server
        /// listens. The transport reaches loopback addresses (127.0.0.0/8) only.
        /// </summary>
        public static string ServerAddress
        {
            get { return Environment.GetEnvironmentVariable("AIRHOCKEY_SERVER") ?? NetworkTransport.LocalAddress; }
        }

        private static GameObject canvas;
        private static Text player1Count, player2Count;
        private static Washer washer;

        public static void Build()
        {
            LayerMask.SetLayerName(WasherLayer, "Washer");
            LayerMask.SetLayerName(PlayerLayer, "Player");
            canvas = UI("Canvas", null);
            canvas.transform.position = new Vector3(0f, 1.6f, 1.5f);

            var gameController = Obj("GameController").Add<GameController>();
            var networkGameController = GameScene.NetworkControllers();

            Table(gameController, networkGameController);
            Players();
            gameController.FirstPlayerText = player1Count;
            gameController.SecondPlayerText = player2Count;
            networkGameController.MyCounter = player1Count;
            networkGameController.RivalCounter = player2Count;
            Obj("BotLevelController").Add<BotLevelController>(b =>
            {
                b.BeginnerInfo = Level(1f, 2f, 0.3f, 0.15f);
                b.EasyInfo = Level(1.5f, 3f, 0.25f, 0.2f);
                b.MediumInfo = Level(2f, 4f, 0.2f, 0.25f);
                b.VeteranInfo = Level(2.5f, 5f, 0.15f, 0.3f);
                b.Godlike = Level(3f, 6f, 0.1f, 0.35f);
            });

            var debugCanvas = UI("DebugCanvas", null);
            if (Settings.IsMultiPlayer)
            {
                Lan();
            }
            else
            {
                SocketLayer(debugCanvas);
            }
            DebugTools(debugCanvas);
            Spruces();
            ProjectilePreview();
        }

        private static BotLevelController.LevelInfo Level(float speed, float pushSpeed, float nearest, float push)
        {
            return new BotLevelController.LevelInfo { Speed = speed, PushSpeed = pushSpeed, NearestTrasholdDistance = nearest, PushDistance = push };
        }

        /// <summary>
        /// The table (1 wide, 2 long, the near end Player1's), its side and end walls, a gate in each
        /// end, and the puck on the surface.
        /// </summary>
        private static void Table(GameController gameController, NetworkGameControllerBehaviour networkGameController)
        {
            var table = Obj("Table");
            var planeCenter = Obj("PlaneCenter", table, new Vector3(0f, SurfaceHeight - 0.05f, 0f));
            table.Add<AeroHockeyTable>(t => t.TablePlaneCenter = planeCenter.transform);

            var walls = Obj("Walls", table);
            Box(Obj("WallLeft", walls, new Vector3(-0.55f, SurfaceHeight, 0f)), new Vector3(0.1f, 0.1f, 2.2f));
            Box(Obj("WallRight", walls, new Vector3(0.55f, SurfaceHeight, 0f)), new Vector3(0.1f, 0.1f, 2.2f));
            foreach (var end in new[] { -1f, 1f })
            {
                foreach (var side in new[] { -1f, 1f })
                {
                    var name = "Wall" + (end < 0 ? "Near" : "Far") + (side < 0 ? "Left" : "Right");
                    Box(Obj(name, walls, new Vector3(side * 0.35f, SurfaceHeight, end * 1.05f)), new Vector3(0.4f, 0.1f, 0.1f));
                }
            }

            var puck = Obj("Washer", table, new Vector3(0f, SurfaceHeight, 0f));
            puck.layer = WasherLayer;
            puck.transform.localScale = new Vector3(0.1f, 0.02f, 0.1f);
            var renderer = Mesh(puck);
            // The puck glides on the table's air cushion: no gravity pulls it through the surface.
            puck.Add<Rigidbody>(r => r.useGravity = false);
            var radius = puck.Add<Radius>(r =>
            {
                r.RadiusValue = 0.05f;
                r.Debug = false;
            });
            var prefabs = Prefabs();
            puck.Add<WasherDeath>(d =>
            {
                d.DeathParticle = Obj("DeathParticle", prefabs);
                d.Renderer = renderer;
            });
            washer = puck.Add<Washer>(w =>
            {
                w.Table = table.transform;
                w.Radius = radius;
            });
            puck.Add<WasherConstraint>(c => c.WasherBounds = new Bounds { min = new Vector3(-0.6f, SurfaceHeight - 0.2f, -1.2f), max = new Vector3(0.6f, SurfaceHeight + 0.2f, 1.2f) });
            var events = puck.Add<WasherEventController>();
            Wire(events.OnGoalEvent, new UnityAction<PlayerType>(gameController.OnGoal));
            Wire(events.OnGoalEvent, new UnityAction<PlayerType>(networkGameController.OnGoal));
            puck.Add<SpeedTracker>();
            puck.Add<WasherTrajectoryPredictor>();
            puck.Add<NetworkWasher>();

            Gate("Gate1", table, PlayerType.Player1, -1.05f, events);
            Gate("Gate2", table, PlayerType.Player2, 1.05f, events);
        }

        /// <summary>A gate in the table's end: its goal goes to the puck's event controller.</summary>
        private static void Gate(string name, GameObject table, PlayerType player, float z, WasherEventController events)
        {
            var o = Obj(name, table, new Vector3(0f, SurfaceHeight, z));
            Box(o, new Vector3(0.3f, 0.1f, 0.1f));
            var gate = o.Add<Gate>(g => g.Player = player);
            Wire(gate.OnGoal, new UnityAction<PlayerType>(events.InitiateOnGoalEvent));
        }

        /// <summary>
        /// Both players' mallets made from their prefabs (this side's reports its position and takes
        /// the puck over on contact in a network game), their colours, and the counters that show
        /// each one's score in that colour.
        /// </summary>
        private static void Players()
        {
            var prefabs = Prefabs();
            var player1 = Mallet("Player1", prefabs, -0.8f);
            player1.Add<NetworkPlayer>();
            var player2 = Mallet("Player2", prefabs, 0.8f);
            var players = Obj("Players");
            players.Add<PlayersInstantiator>(p => p.Data = new[]
            {
                new PlayersInstantiator.InstanceData { Type = PlayerType.Player1, Prefab = player1 },
                new PlayersInstantiator.InstanceData { Type = PlayerType.Player2, Prefab = player2 },
            });
            players.Add<ColorConfig>(c => c.Configs = new[]
            {
                new ColorConfig.Config { TypeOfPlayer = PlayerType.Player1, Color = new Color(0.2f, 0.5f, 1f, 1f) },
                new ColorConfig.Config { TypeOfPlayer = PlayerType.Player2, Color = new Color(1f, 0.3f, 0.2f, 1f) },
            });

            var counters = UI("Counters", canvas);
            var group = counters.Add<CanvasGroup>(g => g.alpha = 0.3f);
            counters.Add<Counters>(c => c.TargetCanvasGroup = group);
            player1Count = Counter("Player1Counter", counters, PlayerType.Player1);
            player2Count = Counter("Player2Counter", counters, PlayerType.Player2);
        }

        private static GameObject Mallet(string name, GameObject prefabs, float z)
        {
            var mallet = Obj(name, prefabs, new Vector3(0f, SurfaceHeight, z));
            mallet.layer = PlayerLayer;
            mallet.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            Mesh(mallet);
            Box(mallet, Vector3.one);
            return mallet;
        }

        private static Text Counter(string name, GameObject counters, PlayerType player)
        {
            var o = UI(name, counters);
            var image = o.Add<Image>();
            var count = Label("Count", o, "0");
            o.Add<CounterColor>(c =>
            {
                c.TypeOfPlayer = player;
                c.Image = image;
                c.Text = count;
            });
            return count;
        }

        /// <summary>
        /// The older socket layer: the client connecting to the server address, its message decoder,
        /// the shared game state (RemoteServer) and the debugger text showing that state.
        /// </summary>
        private static void SocketLayer(GameObject debugCanvas)
        {
            var server = Obj("SocketServer");
            server.Add<AirHockeyClient>(c => Set(c, "serverAddress", ServerAddress));
            server.Add<MessageHandler>();
            server.Add<RemoteServer>();
            var text = Label("ServerDebug", debugCanvas);
            server.Add<ServerDebugger>(d => d.DebugText = text);
        }

        /// <summary>
        /// The LAN layer for a network air hockey game: the StormHockey client, device search and lobby,
        /// the random game search (open at once), the countdown messages and the game statistics.
        /// </summary>
        private static void Lan()
        {
            GameScene.Localization();
            GameScene.Statistics();
            GameScene.Messages(canvas);
            var (matchMaking, lobby) = GameScene.Lan();
            GameScene.RandomDialog(canvas, true, matchMaking, lobby);
        }

        /// <summary>
        /// The debug overlay (FPS, log, network errors, touchpad taps), the back button that quits,
        /// and the loggers a developer switches on (distance, puck velocity).
        /// </summary>
        private static void DebugTools(GameObject debugCanvas)
        {
            var fps = Label("FPS", debugCanvas);
            debugCanvas.Add<FPSCounter>(f => f.FPSText = fps);
            var log = Label("OverlayLog", debugCanvas);
            debugCanvas.Add<ScreenOverlayLogger>(l => l.DebugText = log);
            var networkLog = Label("NetworkLog", debugCanvas);
            debugCanvas.Add<NetworkLogger>(l => l.DebugText = networkLog);
            var taps = Label("TouchpadTest", debugCanvas);
            var touchpadTest = debugCanvas.Add<OVRTouchpadTest>(t => t.DebugText = taps);
            var touchpad = Obj("Touchpad").Add<OVRTouchpadSimpleHelper>();
            Wire(touchpad.OnSingleTap, touchpadTest.OnSingleTap);

            var tools = Obj("DebugTools");
            tools.Add<AndroidBackButton>();
            tools.Add<DistanceDebug>(d =>
            {
                d.Target1 = washer.transform;
                d.Target2 = HostSession.Named("Gate2").transform;
                d.enabled = false;
            });
            tools.Add<VelocityLogger>(v =>
            {
                v.TargetRigidBody = washer.GetComponent<Rigidbody>();
                v.enabled = false;
            });
        }

        /// <summary>
        /// The projectile preview beside the table: a body 1 m up aimed at a point on the floor 2 m away, the floor and
        /// a wall 1 m behind the point as the rectangles its path bounces off, the renderer's line, and the rotation
        /// test on the finish point. In the editor (--edit) the preview draws the path; in play its button
        /// (Test.ClickOnButton) launches the body.
        /// </summary>
        private static void ProjectilePreview()
        {
            var preview = Obj("ProjectilePreview", (Transform)null, new Vector3(2f, 0f, 0f));
            var body = Obj("Body", preview, new Vector3(0f, 1f, 0f)).Add<Rigidbody>();
            var finish = Obj("Finish", preview, new Vector3(2f, 0f, 0f)).transform;
            Obj("Line", preview).Add<LineRenderer>();
            var renderer = preview.Add<AnglesResultRenderer>(r => r.LineRenderMaterial = new Material(Shader.Find("Standard")));
            preview.Add<Test>(t =>
            {
                t.TargetBody = body;
                t.FinishPoint = finish;
                t.AnglesResultRenderer = renderer;
                t.ForceFactor = 6f;
                t.BounceCount = 2;
                t.Rects = new[]
                {
                    new Rect3D { Position = new Vector3(4f, 0f, 0f), Rotation = Quaternion.Euler(90f, 0f, 0f), Size = new Vector2(10f, 10f) },
                    new Rect3D { Position = new Vector3(5f, 1f, 0f), Rotation = Quaternion.Euler(0f, 90f, 0f), Size = new Vector2(10f, 10f) },
                };
            });
            var rotated = Obj("Rotated", preview);
            preview.Add<RotateVectorOnXOYAxisTest>(r =>
            {
                r.Target = finish;
                r.Rotated = rotated.transform;
            });
        }

        /// <summary>Two spruces behind the far end whose bones sway together in the wind.</summary>
        private static void Spruces()
        {
            var spruces = Obj("Spruces", (Transform)null, new Vector3(0f, 0f, 4f));
            spruces.Add<SpruceArray>(s => s.RotationSpeed = 0.02f);
            foreach (var x in new[] { -1.5f, 1.5f })
            {
                var spruce = Obj(x < 0 ? "SpruceLeft" : "SpruceRight", spruces, new Vector3(x, 0f, 0f));
                var bone = Obj("Bone", spruce, new Vector3(0f, 1f, 0f));
                Mesh(bone);
                spruce.Add<Spruce>(s => s.Bone = bone.transform);
            }
        }
    }
}
