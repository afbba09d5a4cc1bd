// The table tennis play world of the game scene: the table with its raycast quads, the ball, the
// player's and the bot's rackets, the serve indicators and prompts, the target zones and the game
// speed. Sizes are a real table's: 2.74 m long along z (the player's end at -z), 1.525 m wide, its
// top 0.76 m high, the net 0.1525 m over it.
using AdvancedUI.Localization;
using PhysSound;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.PingPongVR;
using Ru.Mirefen.PingPongVR.Ball;
using Ru.Mirefen.PingPongVR.Ball.EventQueue;
using Ru.Mirefen.PingPongVR.Ball.History;
using Ru.Mirefen.PingPongVR.Ball.History.EventSource;
using Ru.Mirefen.PingPongVR.Camera;
using Ru.Mirefen.PingPongVR.Racket;
using Ru.Mirefen.PingPongVR.Racket.Bot;
using Ru.Mirefen.PingPongVR.Table;
using Ru.Mirefen.Utility;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        public const float TableHeight = 0.76f;
        public const float TableLength = 2.74f;
        public const float TableWidth = 1.525f;
        public const float NetHeight = 0.1525f;

        /// <summary>Where the rackets move: the player's wall and the bot's wall, a little behind each end.</summary>
        public const float WallDistance = 1.6f;

        public const int BallLayer = 8;
        public const int RacketLayer = 9;

        /// <summary>
        /// Builds the play world in dependency order: the table comes first because the target
        /// point at the end looks up two of its raycaster quads by name, and both zones exist
        /// before either racket so that each racket can be given the other side's zone.
        /// </summary>
        static partial void PlayWorld()
        {
            // Names layers 8 and 9 before any object is put on them, so the ball and racket layers
            // carry readable names.
            LayerMask.SetLayerName(BallLayer, "Ball");
            LayerMask.SetLayerName(RacketLayer, "Racket");
            var world = Obj("PlayWorld");
            world.Add<LayerStorage>();
            world.Add<TagStorage>();
            world.Add<BallEventsQueue>();
            world.Add<PredictDispatcher>();
            world.Add<GamePlayTimeController>();
            world.Add<SetMultiplayerTimeScale>(s => s.TimeScale = 0.8f);

            var table = TableAndQuads();
            // A 20 by 0.1 by 20 box centred at y -0.05 has its top face at y 0 (-0.05 + 0.05), so
            // it forms a solid floor under the whole scene.
            Obj("EnvironmentCollider", (GameObject)null, new Vector3(0f, -0.05f, 0f)).Add<BoxCollider>(b => b.size = new Vector3(20f, 0.1f, 20f));

            var predictorLines = Obj("PredictorLines");
            var colors = new[] { new Color(1f, 1f, 0f, 1f), new Color(0f, 1f, 1f, 1f), Color.magenta };
            predictorLines.Add<PredictorLineRenderer>(p => p.Colors = colors);
            // Makes one LineRenderer child per colour: with three colours this gives Line0, Line1
            // and Line2.
            for (var i = 0; i < colors.Length; i++)
            {
                Obj("Line" + i, predictorLines).Add<LineRenderer>();
            }

            Ball();
            Indicators();
            ServePrompts();

            var playerZone = Zone("PlayerTargetZone", -1f);
            var botZone = Zone("BotTargetZone", 1f);
            // Each racket gets the opposite zone: the player's returns are aimed into the bot's
            // half, and the bot's into the player's.
            var playerServeMaker = PlayerRacket(botZone);
            var botServeMaker = BotRacket(playerZone);
            Set(gameController, "playerServeMaker", playerServeMaker);
            Set(gameController, "botServerMaker", botServeMaker);

            var targetPoint = Obj("TargetPoint", table);
            Mesh(targetPoint);
            targetPoint.Add<TargetPointRender>(t =>
            {
                // These names must match the quads made in TableAndQuads, which runs earlier in
                // PlayWorld.
                Set(t, "innerRaycaster", HostSession.Named("BotHalfRaycaster").GetComponent<PingPongQuadRaycaster>());
                Set(t, "outterRaycaster", HostSession.Named("BotWallRaycaster").GetComponent<PingPongQuadRaycaster>());
            });
        }

        /// <summary>The table, its two halves and net as raycast quads with solid colliders, and the rackets' walls.</summary>
        private static GameObject TableAndQuads()
        {
            var table = Obj("Table");
            Mesh(table);
            var origin = Obj("TableOrigin", table, new Vector3(0f, TableHeight, 0f));
            table.Add<Table>(t => t.TableOrigin = origin.transform);
            table.Add<TablePlane>();
            // Bounded turns this centre and size into x from -0.7625 to 0.7625, y from 0 to 0.76
            // and z from -1.37 to 1.37, which is the space under the table top.
            table.Add<TableBoundaryBoundsHandling>(b => b.TargetBounds = Bounded(new Vector3(0f, TableHeight / 2f, 0f), new Vector3(TableWidth, TableHeight, TableLength)));

            // quarter is 2.74 / 4 = 0.685, so each half's centre sits at z ±0.685. The flat
            // rotation turns the xy-plane quad about x onto the table's xz plane, and each half
            // measures 1.525 by 1.37.
            var quarter = TableLength / 4f;
            var flat = Quaternion.Euler(90f, 0f, 0f);
            var size = new Vector2(TableWidth, TableLength / 2f);
            var colliders = new[]
            {
                Quad<PingPongQuadRaycaster>("PlayerHalfRaycaster", table, PingPongQuadRaycaster.RaycasterCode.PlayerHalf, new Vector3(0f, TableHeight, -quarter), flat, size),
                Quad<PingPongQuadRaycaster>("BotHalfRaycaster", table, PingPongQuadRaycaster.RaycasterCode.BotHalf, new Vector3(0f, TableHeight, quarter), flat, size),
                Quad<PingPongQuadRaycaster>("TableWire", table, PingPongQuadRaycaster.RaycasterCode.TableWire, new Vector3(0f, TableHeight + NetHeight / 2f, 0f), Quaternion.identity, new Vector2(TableWidth + 0.305f, NetHeight)),
            };
            // colliders[2] is the net quad. It is 1.83 wide (1.525 + 0.305) and 0.1525 high,
            // centred at y 0.83625, so it spans from the table top up to the net height.
            colliders[2].Add<TableWire>();
            // Only the three solid quads above are handed over. The walls and serve quads below
            // are built with solid false, so they get no box.
            table.Add<RaycasterTriggerSwitcher>(s => s.Colliders = System.Array.ConvertAll(colliders, c => (Collider)c.GetComponent<BoxCollider>()));

            var wall = new Vector2(3f, 2f);
            // Each wall is 3 by 2, centred at y 1, so it spans y 0 to 2 in the plane z =
            // ∓WallDistance.
            Quad<PingPongQuadRaycaster>("PlayerWallRaycaster", table, PingPongQuadRaycaster.RaycasterCode.PlayerWall, new Vector3(0f, 1f, -WallDistance), Quaternion.identity, wall, false);
            // Turning 180 degrees about y makes the bot's wall face the opposite way from the
            // player's.
            Quad<PingPongQuadRaycaster>("BotWallRaycaster", table, PingPongQuadRaycaster.RaycasterCode.BotWall, new Vector3(0f, 1f, WallDistance), Quaternion.Euler(0f, 180f, 0f), wall, false);

            // The serve quads: the ball is placed on an upright quad over the player's end, and the
            // serve's first bounce is aimed on the player's half.
            Quad<VisualizedPingPongQuadRaycaster>("PlayerHalfServeCollider", table, PingPongQuadRaycaster.RaycasterCode.PlayerHalfServeCollider, new Vector3(0f, TableHeight + 0.001f, -quarter), flat, size, false);
            // The centre is at y 1.06 with a height of 0.4, so the quad spans y 0.86 to 1.26. It
            // sits at z -1.47, which is 0.1 beyond the player's end.
            Quad<VisualizedPingPongQuadRaycaster>("PlayerBallPlacementCollider", table, PingPongQuadRaycaster.RaycasterCode.PlayerBallPlacementCollider, new Vector3(0f, TableHeight + 0.3f, -TableLength / 2f - 0.1f), Quaternion.identity, new Vector2(TableWidth, 0.4f), false);
            table.Add<QuadRaycasterStorage>();
            return table;
        }

        /// <summary>A unit quad scaled to its size, with a thin solid collider where the ball touches it.</summary>
        private static GameObject Quad<T>(string name, GameObject parent, PingPongQuadRaycaster.RaycasterCode code, Vector3 position, Quaternion rotation, Vector2 size, bool solid = true) where T : PingPongQuadRaycaster
        {
            var quad = Obj(name, parent, position);
            quad.transform.rotation = rotation;
            // The mesh is a unit quad, so the scale alone sets its size in metres. The z scale
            // stays 1, so the box's 0.01 depth is its true thickness.
            quad.transform.localScale = new Vector3(size.x, size.y, 1f);
            Mesh(quad);
            if (solid)
            {
                // The collider is given in the quad's local units; after scaling it covers the
                // whole quad and is 0.01 thick.
                Box(quad, new Vector3(1f, 1f, 0.01f));
            }
            quad.Add<T>(q => q.Code = code);
            return quad;
        }

        private static void Ball()
        {
            // The ball starts at y 1 over the player's end edge (z -1.37) and has a 4 cm box
            // collider.
            var ball = Obj("Ball", (GameObject)null, new Vector3(0f, 1f, -TableLength / 2f));
            ball.layer = BallLayer;
            Mesh(ball);
            Box(ball, Vector3.one * 0.04f);
            ball.Add<Rigidbody>();
            ball.Add<LineRenderer>();
            ball.Add<PhysSoundObject>();
            ball.Add<PingPongBallPredictor>();
            ball.Add<PingPongBallHistory>();
            ball.Add<BallCollisionEventSource>();
            ball.Add<NetworkPingPongBall>();
            ball.Add<PingPongBall>();
        }

        private static void Indicators()
        {
            var placement = Obj("BallPlacementIndicator");
            Mesh(placement);
            // The placement marker is capped at an 8 cm cube, and the serve target is flat (0.15
            // by 0.15 by 0.01).
            placement.Add<BallPlacementIndicator>(i => i.MaxSize = Vector3.one * 0.08f);
            var serveTarget = Obj("UserServeTarget");
            Mesh(serveTarget);
            serveTarget.Add<UserServeTarget>(i => i.MaxSize = new Vector3(0.15f, 0.15f, 0.01f));
            var highlighter = Obj("TargetHighlighter");
            Mesh(highlighter);
            highlighter.Add<TargetHighlighter>();
        }

        /// <summary>The serve's two prompts over the table, shown one stage at a time.</summary>
        private static void ServePrompts()
        {
            foreach (var key in new[] { "select_service_position", "select_service_direction" })
            {
                // The key picks both the prompt object's name and the LocalizedText key. The first
                // key maps to the position prompt and any other key maps to the direction prompt.
                var prompt = UI(key == "select_service_position" ? "SelectServicePositionUI" : "SelectServiceDirectionUI", canvas);
                var text = Label("Text", prompt);
                text.gameObject.Add<LocalizedText>(l => l.Key = key);
            }
        }

        /// <summary>Where returns are aimed on one half of the table (side -1: the player's, 1: the bot's).</summary>
        private static TargetZone Zone(string name, float side)
        {
            // With side ±1 the zone sits at z ±0.822 (2.74 × 0.3). Its bounds are 1.144 wide (0.75
            // of the table), 0.822 deep and have zero height.
            var zone = Obj(name, (GameObject)null, new Vector3(0f, TableHeight, side * TableLength * 0.3f));
            return zone.Add<TargetZone>(z => z.TargetBounds = Bounded(Vector3.zero, new Vector3(TableWidth * 0.75f, 0f, TableLength * 0.3f)));
        }

        private static PlayerServeMaker PlayerRacket(TargetZone botZone)
        {
            // The base position lies on the player's wall plane at z -1.6.
            var basePosition = new Vector3(0.2f, 1f, -WallDistance);
            var racket = Obj("PlayerRacket", (GameObject)null, new Vector3(0.6f, 0.8f, -2f));
            racket.layer = RacketLayer;
            Box(racket, new Vector3(0.16f, 0.16f, 0.03f));
            var model = Obj("Model", racket);
            model.layer = RacketLayer;
            Mesh(model);
            var animation = model.Add<Animation>();
            model.Add<LookAtBall>();
            racket.Add<PlayerMover>(m => m.Offset = new Vector3(0.2f, -0.2f, 0f));
            var serveMaker = racket.Add<PlayerServeMaker>();
            racket.Add<RacketIdle>(i =>
            {
                // This is read from the transform when the component is added, so the idle spot is
                // the racket's start position (0.6, 0.8, -2).
                i.IdlePosition = racket.transform.position;
                i.IdleRotation = new Vector3(60f, 0f, 0f);
                i.BasePosition = basePosition;
            });
            racket.Add<RacketPlayerController>();
            racket.Add<RacketPlayerReturn>(r =>
            {
                r.TargetZone = botZone;
                // The player's racket and the bot's racket are given the same 0.9 to 1.6 range.
                r.MaxHeightRange = new Vector2(0.9f, 1.6f);
            });
            racket.Add<RacketPlayerAlpha>();
            // The serve animation is the Animation component on the model child, not on the racket
            // itself.
            racket.Add<RacketPlayerPredictionHandler>(h => h.ServeAnimation = animation);
            racket.Add<RacketRotator>();
            racket.Add<NetworkPlayerRacket>();
            return serveMaker;
        }

        private static RacketServeMaker BotRacket(TargetZone playerZone)
        {
            var basePosition = new Vector3(0f, 1f, WallDistance);
            var racket = Obj("BotRacket", (GameObject)null, new Vector3(-0.6f, 0.8f, 2f));
            racket.layer = RacketLayer;
            // The bot's racket is turned to face the player, and its idle and base rotations below
            // keep the same 180 degrees about y.
            racket.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            // The collider is kept so the level component can be given it further down.
            var collider = Box(racket, new Vector3(0.16f, 0.16f, 0.03f));
            var model = Obj("Model", racket);
            Mesh(model);
            var animator = model.Add<Animator>();
            racket.Add<TransformMover>();
            var animatorController = racket.Add<RacketAnimatorController>(a => a.TargetAnimator = animator);
            var waver = racket.Add<RacketWaver>();
            var settings = racket.Add<RacketBotSettings>();
            racket.Add<RacketIdle>(i =>
            {
                i.IdlePosition = racket.transform.position;
                i.IdleRotation = new Vector3(60f, 180f, 0f);
                i.BasePosition = basePosition;
                i.BaseRotation = new Vector3(0f, 180f, 0f);
            });
            var controller = racket.Add<RacketBotController>(c =>
            {
                c.ZoneOnPlayerHalf = playerZone;
                c.MaxHeightRange = new Vector2(0.9f, 1.6f);
                c.BasePosition = basePosition;
            });
            var serveMaker = racket.Add<RacketServeMaker>(s =>
            {
                s.AnimatorController = animatorController;
                s.Mover = racket.GetComponent<TransformMover>();
                s.Waver = waver;
                s.BasePosition = basePosition;
                // There are three serves. The ball is held at z 1.45, just behind the bot's end
                // (1.37), at x 0.3, 0 and -0.3. The first bounce lands on the bot's own half at z
                // 0.6 to 0.7, on the same side as the ball.
                s.ServeVariations = new[]
                {
                    Serve(new Vector3(0.3f, 1f, 1.45f), new Vector3(0.25f, TableHeight, 0.7f)),
                    Serve(new Vector3(0f, 1f, 1.45f), new Vector3(0f, TableHeight, 0.6f)),
                    Serve(new Vector3(-0.3f, 1f, 1.45f), new Vector3(-0.25f, TableHeight, 0.7f)),
                };
            });
            var levelApply = racket.Add<RacketBotLevelApply>(l => l.RacketCollider = collider);
            racket.Add<NetworkBotRacket>();

            var indicatorObject = UI("BotEnergyIndicator", null);
            var slider = indicatorObject.Add<Slider>();
            var fill = UI("Fill", indicatorObject).Add<Image>();
            var indicator = indicatorObject.Add<BotEnergyIndicator>(i =>
            {
                i.BotTransform = racket.transform;
                i.Slider = slider;
                i.Fill = fill;
                // The fill runs from red at 0 through yellow at 0.5 to green at 1.
                i.FillColor.colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(new Color(1f, 1f, 0f, 1f), 0.5f), new GradientColorKey(Color.green, 1f) };
            });
            // This comes last because it links the level component, the indicator and the
            // controller, all of which are made above.
            racket.Add<RacketBotEnergy>(e =>
            {
                e.LevelApply = levelApply;
                e.Indicator = indicator;
                e.RacketBotController = controller;
            });
            return serveMaker;
        }

        private static Bounds Bounded(Vector3 center, Vector3 size)
        {
            // Bounded sets min and max from half the size on each side; for example, centre 0 with
            // size (2, 0, 4) gives min (-1, 0, -2) and max (1, 0, 2).
            return new Bounds { min = center - size * 0.5f, max = center + size * 0.5f };
        }

        private static RacketServeMaker.ServeInfo Serve(Vector3 ball, Vector3 bounce)
        {
            // Bundles one serve: where the bot holds the ball and where the serve's first bounce
            // lands.
            return new RacketServeMaker.ServeInfo { BallPosition = ball, BouncePosition = bounce };
        }
    }
}
