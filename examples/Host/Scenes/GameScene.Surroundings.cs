// The game scene's surroundings, built as the scene file holds them: the VR platform switcher on the
// camera rig with the Syranex eye cameras, the debug camera controls (hotkeys, touchpad camera
// mover, depth texture), and the environment around the table: butterflies that take off with a
// game, a fish, a duck on its pond path. (The spruces, whose sway logs every frame, stand in the
// air hockey scene.)
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.PingPongVR;
using Ru.Mirefen.PingPongVR.Environment;
using Ru.Mirefen.Utility;
using Ru.Mirefen.VRPlatformSwitcher;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        static partial void Surroundings()
        {
            Rig();
            Butterflies();
            Pond();
        }

        /// <summary>
        /// The rig's platform switcher (its editor button SetPlatform is the host's call), the Syranex
        /// eye cameras it sets up, and the debug camera controls.
        /// </summary>
        private static void Rig()
        {
            var trackingSpace = head.parent;
            var rig = trackingSpace.parent.gameObject;
            var camera = head.GetComponent<Camera>();

            var vrCamera = Obj("VRCamera", rig, HeadPosition);
            Obj("LCamera", vrCamera);
            Obj("RCamera", vrCamera);
            Obj("VR_UI_dummyCamera", vrCamera);
            // The switcher's holder fields are filled by its FindHolders editor button.
            rig.Add<VRCameraSwitcher>().FindHolders();

            rig.Add<Hotkeys>(h => h.TargetCamera = camera);
            rig.Add<GazeTransformHolder>(g => g.GazeTransform = head);
            var mover = rig.Add<OVRCameraMover>(m => m.MoveSpeed = 0.1f);
            Wire(touchpad.OnUp, mover.OnUp);
            Wire(touchpad.OnDown, mover.OnDown);
            Wire(touchpad.OnLeft, mover.OnLeft);
            Wire(touchpad.OnRight, mover.OnRight);
            head.gameObject.Add<EnableCameraDepthInForward>();
        }

        /// <summary>Butterflies parked on the grass beside the table; each takes off and lands with the game.</summary>
        private static void Butterflies()
        {
            var butterflies = Obj("Butterflies");
            var spots = new[] { new Vector3(-2.5f, 0.3f, 1f), new Vector3(2.5f, 0.4f, 2f), new Vector3(-1.5f, 0.2f, 3.5f) };
            for (var i = 0; i < spots.Length; i++)
            {
                var butterfly = Obj("Butterfly" + (i + 1), butterflies, spots[i]);
                Mesh(butterfly);
                butterfly.Add<Butterfly>(b =>
                {
                    b.Radius = 1.5f;
                    b.Speed = 0.3f;
                });
                butterfly.Add<TransformMover>();
                butterfly.Add<GameActivityButterfly>();
                butterfly.Add<Animator>();
                butterfly.Add<ButterflyAnimator>();
            }
        }

        /// <summary>The pond behind the bot's end: a fish swinging its tail and a duck swimming its path back and forth.</summary>
        private static void Pond()
        {
            var pond = Obj("Pond", (Transform)null, new Vector3(4f, 0f, 5f));

            var fish = Obj("Fish", pond, new Vector3(0f, -0.2f, 0f));
            var body = Obj("Body", fish);
            Mesh(body);
            var tail = Obj("Tail", body, new Vector3(0f, 0f, -0.15f));
            Mesh(tail);
            fish.Add<Fish>(f =>
            {
                f.BodyTransform = body.transform;
                f.TailTransform = tail.transform;
                f.TailRotation = new AnimationCurve(new Keyframe(0f, -25f), new Keyframe(0.5f, 25f), new Keyframe(1f, -25f));
                f.LeapAmplitude = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));
                f.Zone = new Bounds { min = new Vector3(3f, -0.5f, 4f), max = new Vector3(5f, 0f, 6f) };
                f.WayPoints = new[] { new Vector3(3.5f, -0.2f, 4.5f), new Vector3(4.5f, -0.2f, 5.5f) };
            });

            var duck = Obj("Duck", pond, new Vector3(-0.8f, 0f, -0.8f));
            Mesh(duck);
            duck.Add<Duck>(d =>
            {
                d.WayPoint = new[] { new Vector3(3.2f, 0f, 4.6f), new Vector3(4f, 0f, 5.6f), new Vector3(4.8f, 0f, 4.6f) };
                d.Speed = 0.4f;
            });
        }
    }
}
