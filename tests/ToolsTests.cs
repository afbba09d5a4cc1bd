// Platform, environment, tools and library calls: the VR platform switch on the game scene's
// rig, the environment, the debug tools in both scenes, the projectile preview and the library calls.
using System;
using System.IO;
using System.Linq;
using PhysSound;
using Ru.Mirefen.AirhockeyVR.Networking;
using Ru.Mirefen.PingPongVR;
using Ru.Mirefen.PingPongVR.Camera;
using Ru.Mirefen.PingPongVR.Environment;
using Ru.Mirefen.PingPongVR.Table;
using Ru.Mirefen.ProjectileMotionPlugin;
using Ru.Mirefen.SocketMessaging;
using Ru.Mirefen.Tools;
using Ru.Mirefen.Utility.TrajectoryPredictor;
using Ru.Mirefen.VRPlatformSwitcher;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Scene;
using Test = Ru.Mirefen.ProjectileMotionPlugin.Test.Test;

namespace Tests
{
    /// <summary>
    /// Every scene test builds its Scene in a using block, so the host session, the temp prefs file
    /// and any copied data folder are released even when an assertion throws. The assembly-level
    /// CollectionBehavior in Scene.cs runs the tests one at a time, which they need because
    /// Resources.Folder and the object lookup behind Find are static. The geometry and foldout
    /// tests call library code directly and build no scene.
    /// </summary>
    public class ToolsTests
    {
        /// <summary>
        /// Compares rotations by where they send two axes rather than by their four components. Q
        /// and -Q describe the same rotation and pass here, and matching forward and up fixes the
        /// whole rotation. Each axis uses Near's default tolerance of 1e-3.
        /// </summary>
        private static void Same(Quaternion expected, Quaternion actual)
        {
            Near(expected * Vector3.forward, actual * Vector3.forward);
            Near(expected * Vector3.up, actual * Vector3.up);
        }

        /// <summary>
        /// Reports whether the named object carries a T. It relies on Unity's overloaded != to
        /// treat a missing component as null.
        /// </summary>
        private static bool Has<T>(string name) where T : Component
        {
            return Scene.Get<T>(name) != null;
        }

        [Fact]
        public void SetPlatformSetsUpSyranexThenMovesTheRigToCardboard()
        {
            using (var scene = new Scene())
            {
                // The script waits before and after the switch, so the host has run frames on both
                // sides of the call before anything is read.
                scene.Run("wait 0.1\ncall CameraRig VRCameraSwitcher.SetPlatform SyranexSDK\nwait 0.1");
                var left = Scene.Get<Camera>("VRCamera/LCamera");
                var right = Scene.Get<Camera>("VRCamera/RCamera");
                // Syranex splits the screen in two: the left eye's viewport starts at x 0 and the
                // right eye's at 0.5. Each eye sits 0.1 from centre, and 0.1 + 0.1 gives the 0.2
                // eye distance checked below.
                Assert.Equal(new[] { 0f, 0.5f }, new[] { left.rect.x, right.rect.x });
                Assert.Equal(new[] { -0.1f, 0.1f }, new[] { left.transform.localPosition.x, right.transform.localPosition.x });
                Assert.True(Has<ChangeCameraEye>("VRCamera/LCamera"));
                Assert.Equal("Syranex/LensCorrection", Scene.Get<NewLensCorrection>("VRCamera/RCamera").LensCorrectionShader.name);
                Assert.Equal(-100f, Scene.Get<Camera>("VR_UI_dummyCamera").depth);
                Assert.Equal(0.2f, Scene.Get<VRCamera>("CameraRig").distanceBetweenEyes);
                Assert.False(Scene.Get<Camera>("CenterEyeAnchor").enabled);
                // Turns the rig's camera 30° about y by hand. One 0.05 s step later, TrackingSpace
                // is expected to hold the same local rotation.
                Scene.Find("CameraRig/VRCamera").transform.localRotation = Quaternion.Euler(0f, 30f, 0f);
                scene.Run("wait 0.05");
                Same(Quaternion.Euler(0f, 30f, 0f), Scene.Find("TrackingSpace").transform.localRotation);

                scene.Run("call CameraRig VRCameraSwitcher.SetPlatform Cardboard\nwait 0.1");
                // Assert.False over an OR passes only when each of the three components is gone,
                // so the Cardboard switch has to strip every Syranex piece.
                Assert.False(Has<Camera>("VRCamera/LCamera") || Has<NewLensCorrection>("VRCamera/RCamera") || Has<VRCamera>("CameraRig"));
                Assert.False(Has<SyranexTrackingSpaceFixer>("TrackingSpace"));
                Assert.True(Scene.Get<Camera>("CenterEyeAnchor").enabled);
                Assert.True(Has<Cardboard>("CameraRig") && Has<CardboardHead>("TrackingSpace") && Has<StereoController>("CenterEyeAnchor"));
                // After the switch the screen is expected to be 1280×720.
                Assert.Equal(new[] { 1280, 720 }, new[] { Screen.width, Screen.height });
            }
        }

        [Fact]
        public void SwitchingFromGearVRDetachesItsComponents()
        {
            using (var scene = new Scene())
            {
                // GearVR adds both OVR components to CameraRig. The switch back then has to remove
                // each of them and attach the Syranex VRCamera in their place.
                scene.Run("wait 0.1\ncall CameraRig VRCameraSwitcher.SetPlatform GearVR\nwait 0.1");
                Assert.True(Has<OVRCameraRig>("CameraRig") && Has<OVRManager>("CameraRig"));
                scene.Run("call CameraRig VRCameraSwitcher.SetPlatform SyranexSDK\nwait 0.1");
                Assert.False(Has<OVRCameraRig>("CameraRig") || Has<OVRManager>("CameraRig"));
                Assert.True(Has<VRCamera>("CameraRig"));
            }
        }

        [Fact]
        public void ButterfliesFlyWithTheGameTheDuckSwimsAndTheFishSwings()
        {
            using (var scene = new Scene())
            {
                scene.Run("wait 0.2");
                var butterfly = Scene.Find("Butterfly1").transform;
                var parked = butterfly.position;
                // The countdown takes 4 s, then the butterfly rises 1 m straight up at 1 m/s and wanders.
                scene.Run("click NewGameButton\nwait 4.6");
                Assert.Equal(new[] { parked.x, parked.z }, new[] { butterfly.position.x, butterfly.position.z });
                Assert.InRange(butterfly.position.y - parked.y, 0.2f, 0.9f);
                Assert.False(Scene.Get<Butterfly>("Butterfly1").enabled);
                // At 8.1 s the climb has ended 1 m up, to 3 decimals. The wander script is back
                // on, and the butterfly has moved more than 0.1 sideways from the point straight
                // above its parking spot.
                scene.Run("wait 3.5");
                Assert.True(Scene.Get<Butterfly>("Butterfly1").enabled);
                Assert.Equal(parked.y + 1f, butterfly.position.y, 3);
                Assert.True(Vector3.Distance(parked + Vector3.up, butterfly.position) > 0.1f);

                // Leaving the game through back and YesButton is expected to switch the wander off
                // and bring the butterfly back to within 0.15 of where it was parked.
                scene.Run("back\nwait 0.2\nclick YesButton\nwait 3");
                Assert.False(Scene.Get<Butterfly>("Butterfly1").enabled);
                Near(parked, butterfly.position, 0.15f);

                // The fish's tail swings to both sides within a second.
                var tail = Scene.Find("Fish/Body/Tail").transform;
                // Takes 60 samples at 0.0167 s, 1.002 s in all. Yaw is atan2(x, z) of the tail's
                // local forward in degrees: 0 is straight ahead and positive turns toward +x.
                var yaws = Enumerable.Range(0, 60).Select(i =>
                {
                    scene.Run("wait 0.0167");
                    var forward = tail.localRotation * Vector3.forward;
                    return Math.Atan2(forward.x, forward.z) * 180.0 / Math.PI;
                }).ToArray();
                // The tail has to pass 20° on both sides, so a tail that leans one way, or one
                // that is still, fails.
                Assert.True(yaws.Min() < -20 && yaws.Max() > 20, "tail " + yaws.Min() + " to " + yaws.Max());

                var duck = Scene.Find("Duck").transform;
                var start = duck.position;
                var end = new Vector3(4.8f, 0f, 4.6f);
                var nearEnd = float.MaxValue;
                var backHome = float.MaxValue;
                // Polls for 100 × 0.25 s = 25 s. nearEnd keeps the duck's closest approach to the
                // end point.
                for (var i = 0; i < 100; i++)
                {
                    scene.Run("wait 0.25");
                    nearEnd = Math.Min(nearEnd, Vector3.Distance(end, duck.position));
                    // Distance to home is recorded only after the duck has reached the end.
                    // Otherwise the start position at t = 0 would give a distance of 0 and pass
                    // with no return trip.
                    if (nearEnd < 0.05f)
                    {
                        backHome = Math.Min(backHome, Vector3.Distance(start, duck.position));
                    }
                }
                Assert.True(nearEnd < 0.05f && backHome < 0.05f, "duck: " + nearEnd + " from the end, " + backHome + " from home");
            }
        }

        [Fact]
        public void SprucesSwayTogetherInTheWind()
        {
            using (var scene = new Scene("airhockey"))
            {
                // Find needs no Scene prefix here because of the using static on Tests.Scene.
                var left = Find("SpruceLeft/Bone").transform;
                var right = Find("SpruceRight/Bone").transform;
                scene.Run("wait 1");
                var earlier = left.up;
                scene.Run("wait 0.5");
                // Half a second after the first sample, both bones must share one rotation and the
                // tilt must have changed by more than 1°. The lean must stay 1–10° from vertical,
                // and with right fixed to world right the sway turns only about the x axis.
                Same(left.rotation, right.rotation);
                Assert.True(Vector3.Angle(earlier, left.up) > 1f, "the spruces sway");
                Assert.InRange(Vector3.Angle(Vector3.up, left.up), 1f, 10f);
                Near(Vector3.right, left.right);
            }
        }

        [Fact]
        public void HotkeysMoveAndResetTheRigToggleTheViewAndSaveAScreenshot()
        {
            // The screenshot is written under the current directory, so the test points it at a
            // temp folder. The finally block restores the directory and deletes the folder, and it
            // runs before the using block disposes the scene.
            var folder = Directory.CreateTempSubdirectory().FullName;
            var current = Environment.CurrentDirectory;
            using (var scene = new Scene())
            {
                try
                {
                    Environment.CurrentDirectory = folder;
                    var rig = Scene.Find("CameraRig").transform;
                    var camera = Scene.Get<Camera>("CenterEyeAnchor");
                    // Each key press moves the rig 0.01. Two W presses give z 0.02, D gives x 0.01
                    // and E gives y 0.01.
                    scene.Run("wait 0.1\nkey W\nkey W\nkey D\nkey E");
                    Near(new Vector3(0.01f, 0.01f, 0.02f), rig.position);
                    // R puts the rig back at the origin. A swipe moves it 0.1, ten key steps:
                    // swipe right gives z 0.1 and swipe up gives y 0.1.
                    scene.Run("key R\nswipe up\nswipe right");
                    Near(new Vector3(0f, 0.1f, 0.1f), rig.position);
                    // Turned, the rig still moves the way the gaze looks.
                    rig.rotation = Quaternion.Euler(0f, 90f, 0f);
                    // Turned 90° about y, the 0.1 forward step that swipe right makes becomes
                    // (0.1, 0, 0), because Euler(0, 90, 0) sends forward to +x.
                    scene.Run("key R\nswipe right");
                    Near(new Vector3(0.1f, 0f, 0f), rig.position);
                    scene.Run("key F");
                    Assert.Equal(90f, camera.fieldOfView);
                    // F toggles the field of view 60 → 90 → 60. Space saves exactly one png under
                    // Screenshots and leaves the camera rendering a depth texture.
                    scene.Run("key F\nkey Space");
                    Assert.Equal(60f, camera.fieldOfView);
                    Assert.Single(Directory.GetFiles(Path.Combine(folder, "Screenshots"), "*.png"));
                    Assert.Equal(DepthTextureMode.Depth, camera.depthTextureMode);
                }
                finally
                {
                    Environment.CurrentDirectory = current;
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void DebugOverlayShowsFpsTapsAndNetworkErrorsAndBackQuits()
        {
            using (var scene = new Scene("airhockey"))
            {
                // After 0.6 s the overlay shows 60.00 FPS and a touchpad count of 2, one per tap.
                // Error code 0 is expected to leave the log untouched, and only the code-3 call
                // adds a line, named WrongChannel with its message.
                scene.Run("wait 0.6\ntap\ntap\ncall DebugCanvas NetworkLogger.LogNetworkError 0 fine\ncall DebugCanvas NetworkLogger.LogNetworkError 3 send");
                Assert.True(scene.Printed("text DebugCanvas/FPS: 60.00 "));
                Assert.True(scene.Printed("text DebugCanvas/TouchpadTest: 2"));
                Assert.Equal("\nError: WrongChannel - message : send", Scene.Get<Text>("NetworkLog").text);

                // Assert.Contains on the list compares whole lines, unlike Printed's substring
                // match. The distance line must therefore equal the washer-to-Gate2 distance
                // formatted by float.ToString, and the velocity must print in Vector3's
                // one-decimal format. Back in this scene makes the host print quit.
                scene.Run("call DebugTools DistanceDebug.set_enabled true\ncall Washer Washer.set_RbVelocity 1,0,0\n" +
                          "call DebugTools VelocityLogger.set_enabled true\nwait 0.05\nback");
                Assert.Contains(Vector3.Distance(Find("Washer").transform.position, Find("Gate2").transform.position).ToString(), scene.Lines);
                Assert.Contains("(1.0, 0.0, 0.0)", scene.Lines);
                Assert.Contains("quit", scene.Lines);
            }
        }

        [Fact]
        public void OverlayLogKeepsItsLastLines()
        {
            using (new Scene("airhockey"))
            {
                var logger = Scene.Get<ScreenOverlayLogger>("DebugCanvas");
                for (var i = 0; i < 70; i++)
                {
                    logger.Log("line " + i);
                }
                var lines = Scene.Get<Text>("OverlayLog").text.Split('\n');
                Assert.Equal(62, lines.Length);
                Assert.Equal(new[] { "line 8", "line 69" }, new[] { lines.First(), lines.Last() });
            }
        }

        [Fact]
        public void ProjectilePreviewDrawsThePathInTheEditorAndTheButtonLaunchesTheBody()
        {
            // In the editor: the path from the body off the floor at the finish point to the wall behind it.
            using (var scene = new Scene("airhockey", editMode: true).Run("wait 0.05\nshow ProjectilePreview"))
            {
                var test = Get<Test>("ProjectilePreview");
                var line = Get<LineRenderer>("ProjectilePreview/Line");
                // Reads the drawn polyline back from the LineRenderer in order.
                var path = Enumerable.Range(0, line.positionCount).Select(line.GetPosition).ToArray();
                // The path starts exactly at the body, passes within 0.01 of the finish point and
                // ends at x 5, to 3 decimals. The host's line report matches its point count.
                Assert.Equal(test.TargetBody.position, path[0]);
                Assert.Contains(path, p => Vector3.Distance(p, test.FinishPoint.position) < 0.01f);
                Assert.Equal(5f, path.Last().x, 3);
                Assert.True(scene.Printed("line ProjectilePreview/Line: " + path.Length + " points"));
                Near(ProjectileMotionHelper.RotateVectorOnXOYAxis(test.FinishPoint.position), Find("Rotated").transform.position);
                Assert.Contains(scene.Lines, l => l.StartsWith("4 4 "));
                // In edit mode the preview only draws; the body is never launched and stays
                // asleep.
                Assert.True(test.TargetBody.IsSleeping());
            }

            // In play, the button launches the body, which falls through the finish point.
            using (var scene = new Scene("airhockey").Run("call ProjectilePreview Test.ClickOnButton"))
            {
                var test = Get<Test>("ProjectilePreview");
                // In play mode no path is drawn. The launch velocity equals the first solution
                // that FindRequiredAngle gives for the same body, target and force factor.
                Assert.Equal(0, Get<LineRenderer>("ProjectilePreview/Line").positionCount);
                var angles = AnglesFinder.FindRequiredAngle(test.TargetBody.position, test.FinishPoint.position, test.ForceFactor);
                Near(angles.FirstRotation.Velocity, test.TargetBody.velocity);
                var closest = float.MaxValue;
                // Over 60 × 0.016 s = 0.96 s, the body must pass within 0.1 of the finish point.
                for (var i = 0; i < 60; i++)
                {
                    scene.Run("wait 0.016");
                    closest = Math.Min(closest, Vector3.Distance(test.FinishPoint.position, test.TargetBody.position));
                }
                Assert.True(closest < 0.1f, "closest " + closest);
            }
        }

        [Fact]
        public void UnreachableTargetsGiveNoAnglesAndNoLines()
        {
            using (new Scene("airhockey"))
            {
                var test = Get<Test>("ProjectilePreview");
                // With the target moved 22 m out, the button is expected to launch nothing, so the
                // body is still asleep.
                test.FinishPoint.position = new Vector3(22f, 0f, 0f);
                test.ClickOnButton();
                Assert.True(test.TargetBody.IsSleeping());

                var results = AnglesFinder.FindRequiredAngle(test.TargetBody.position, new Vector3(7f, 0f, 0f), new Vector2(2f, 12f), 2f);
                test.AnglesResultRenderer.Render(1f, 0.125f, results);
                var valid = results.Count(r => r.IsValid);
                // Some, but not all, of the results are expected to be valid. Render must draw two
                // 8-point lines for each valid result and none for the others, which is why the
                // count is valid × 2.
                Assert.InRange(valid, 1, results.Length - 1);
                Assert.Equal(valid * 2, test.GetComponentsInChildren<LineRenderer>().Count(l => l.positionCount == 8));
            }
        }

        [Fact]
        public void TrajectoryToPlaneEndsOnThePlaneAndIsDrawn()
        {
            using (var scene = new Scene("airhockey"))
            {
                PredictResult result;
                // Starts at (0, 1, 0) with velocity (1, 2, 0) and falls to the plane y = 0.76 with
                // normal up. The end position lies on the plane to 4 decimals.
                Assert.True(TrajectoryToPlanePredictor.PredictPathToHorizontalPlane(new Vector3(1f, 2f, 0f), new Vector3(0f, 1f, 0f),
                                                                                  new Vector3(0f, 0.76f, 0f), Vector3.up, out result));
                Assert.Equal(0.76f, result.Position.y, 4);
                // The path is a chain: each segment starts where the one before it ended.
                for (var i = 1; i < result.Path.Length; i++)
                {
                    Assert.Equal(result.Path[i - 1].B, result.Path[i].A);
                }
                // One Euler step per segment: the end velocity is the start velocity plus gravity
                // × DefaultDeltaTime × segment count.
                Near(new Vector3(1f, 2f, 0f) + Physics.gravity * Constants.DefaultDeltaTime * result.Path.Length, result.EndVelocity);

                var o = new GameObject("Renderers");
                o.AddComponent<LineRenderer>();
                o.AddComponent<RacketTrajectoryRender>().Render(result);
                var line = o.GetComponent<LineRenderer>();
                // Each segment puts two points on the line, and the last point is the landing
                // position. RenderWay writes to the same LineRenderer, so it overwrites those
                // points.
                Assert.Equal(result.Path.Length * 2, line.positionCount);
                Assert.Equal(result.Position, line.GetPosition(line.positionCount - 1));
                o.AddComponent<BallRouteRenderer>().RenderWay(new[] { Vector3.zero, Vector3.one });
                Assert.Equal(Vector3.one, line.GetPosition(1));

                var parent = new GameObject("Parent").transform;
                parent.position = new Vector3(0f, 1f, 0f);
                var point = new GameObject("Point").transform;
                // Passing false keeps the local values, so the point sits at local (1, 0, 0) under
                // a parent at (0, 1, 0). That is world (1, 1, 0).
                point.SetParent(parent, false);
                point.localPosition = Vector3.right;
                var byTransform = o.AddComponent<LineRendererByTransform>();
                byTransform.points = new[] { point };
                byTransform.useLocalPosition = false;
                // With useLocalPosition off, the line is expected to take the point's world
                // position once a frame has run.
                scene.Run("wait 0.02");
                Assert.Equal(new Vector3(1f, 1f, 0f), line.GetPosition(0));

                // Standing still at the origin under a plane at y 1, the body never reaches it, so
                // the call fails and the result is null.
                Assert.False(TrajectoryToPlanePredictor.PredictPathToHorizontalPlane(Vector3.zero, Vector3.zero, Vector3.up, Vector3.up, out result));
                Assert.Null(result);
            }
        }

        [Fact]
        public void GeometryHelpersGiveWhatTheirCommentsDescribe()
        {
            Vector3 hit;
            // A ray from (0, 5, 0) going down meets the plane y = 0 at the origin.
            Assert.True(Ru.Mirefen.Utility.MathTools.LinePlaneIntersection(out hit, new Vector3(0f, 5f, 0f), new Vector3(0f, -2f, 0f), Vector3.up, Vector3.zero));
            Assert.Equal(Vector3.zero, hit);
            // The AirhockeyVR version returns false for a direction parallel to the plane and
            // finds (1, 0, 0) straight below (1, 2, 0).
            Assert.False(Ru.Mirefen.AirhockeyVR.MathTools.LinePlaneIntersection(out hit, new Vector3(0f, 5f, 0f), Vector3.right, Vector3.up, Vector3.zero));
            Assert.True(Ru.Mirefen.AirhockeyVR.MathTools.LinePlaneIntersection(out hit, new Vector3(1f, 2f, 0f), Vector3.down, Vector3.up, Vector3.zero));
            Assert.Equal(new Vector3(1f, 0f, 0f), hit);
            // 15 lies 1.5 spans along 0..10, so it maps to 100 + 1.5 × 100 = 250; the result is
            // not clamped to 200.
            Assert.Equal(250f, Ru.Mirefen.Utility.MathTools.Remap(15f, 0f, 10f, 100f, 200f));
            // Perpendicular directions are expected not to count as crossed, and opposite ones
            // are.
            Assert.False(Ru.Mirefen.Utility.MathTools.IsLookDirectionsCrossed(Vector3.forward, Vector3.right));
            Assert.True(Ru.Mirefen.Utility.MathTools.IsLookDirectionsCrossed(Vector3.forward, new Vector3(0f, 0f, -1f)));
            // The offset (1, 0, 0) turned 90° about y becomes (0, 0, -1). Adding the pivot (1, 0,
            // 0) gives (1, 0, -1).
            Near(new Vector3(1f, 0f, -1f), Ru.Mirefen.Utility.MathTools.RotatePointAroundPivot(new Vector3(2f, 0f, 0f), Vector3.right, new Vector3(0f, 90f, 0f)));

            string address;
            // Expected to take the IPv4 part of an IPv4-mapped IPv6 address. With no address in
            // the text it returns false and an empty string.
            Assert.True(IpExtracter.Extract("::ffff:127.0.0.5", out address));
            Assert.Equal("127.0.0.5", address);
            Assert.False(IpExtracter.Extract("no address here", out address));
            Assert.Equal(string.Empty, address);

            var bytes = ConvertTools.Vector3ArrayToByteArray(new[] { new Vector3(1f, 2f, 3f), new Vector3(4f, 5f, 6f) });
            // A trailing extra byte is expected to be dropped on decoding, leaving the two
            // original vectors.
            Assert.Equal(new[] { new Vector3(1f, 2f, 3f), new Vector3(4f, 5f, 6f) }, ConvertTools.ByteArrayToVector3Array(bytes.Concat(new byte[] { 9 }).ToArray()));
            Assert.Equal(new Vector2(7f, 8f), ConvertTools.ByteArrayToVector2(ConvertTools.Vector2ToByteArray(new Vector2(7f, 8f))));
            // A null array is expected to encode to an empty byte array.
            Assert.Empty(ConvertTools.Vector2ArrayToByteArray(null));
        }

        [Fact]
        public void ZonesCacheTheirWorldBoxAndClampOrAimInsideIt()
        {
            using (new Scene("airhockey"))
            {
                var table = new GameObject("PingPongTable");
                table.transform.position = new Vector3(1f, 0f, 0f);
                var boundary = table.AddComponent<TableBoundaryBoundsHandling>();
                // The local box has centre (0, 0.5, 0) and x from -1 to 1. With the table at (1,
                // 0, 0), the world box has centre (1, 0.5, 0) and x from 0 to 2.
                boundary.TargetBounds = new Bounds { min = new Vector3(-1f, 0f, -2f), max = new Vector3(1f, 1f, 2f) };
                boundary.CashGlobalBounds();
                Assert.Equal(new Vector3(1f, 0.5f, 0f), boundary.CashedGlobalBounds.center);
                // A point inside the box comes back unchanged, and x 5 is clamped to the world
                // maximum of 2.
                Assert.Equal(new Vector3(1.5f, 0.5f, 0f), boundary.ClampPosition(new Vector3(1.5f, 0.5f, 0f)));
                Assert.Equal(new Vector3(2f, 0.5f, 0f), boundary.ClampPosition(new Vector3(5f, 0.5f, 0f)));

                var zone = new GameObject("Zone").AddComponent<TargetZone>();
                zone.TargetBounds = new Bounds { min = new Vector3(-0.5f, 0f, -1f), max = new Vector3(0.5f, 0f, 1f) };
                zone.CashGlobalBounds();
                for (var i = 0; i < 20; i++)
                {
                    // With the zone at the origin, world and local coincide. Each random target is
                    // expected to land with |x| between 0.4 and 0.5 and z within the box's ±1.
                    zone.ApplyRandomPosition(0.2f);
                    Assert.InRange(Math.Abs(zone.TargetPosition.x), 0.4f, 0.5f);
                    Assert.InRange(zone.TargetPosition.z, -1f, 1f);
                }
            }
        }

        [Fact]
        public void FoldoutsAndSoundCompositionsKeepTheirCounts()
        {
            var foldouts = new FoldoutList();
            for (var i = 0; i < 5; i++)
            {
                // Adds five entries with only index 3 set: [F, F, F, T, F].
                foldouts.Add(i == 3);
            }
            // The expected lists below are what these Update and Isolate calls are meant to leave.
            // An Isolate index of 9, beyond the list, leaves no entry set.
            foldouts.Update(3, false);
            Assert.Equal(new[] { false, true, false }, foldouts.foldouts);
            foldouts.Update(4, true);
            foldouts.Isolate(0);
            Assert.Equal(new[] { true, false, false, false }, foldouts.foldouts);
            foldouts.Isolate(9);
            Assert.DoesNotContain(true, foldouts.foldouts);

            var composition = new PhysSoundComposition(1);
            // An empty composition has nothing to average, so its average is NaN. Adding 1 and 3
            // gives 2.
            Assert.True(float.IsNaN(composition.GetAverage()));
            composition.Add(1f);
            composition.Add(3f);
            Assert.Equal(2f, composition.GetAverage());
            // Key 1 is expected to be "Soft" and key 3 an empty string, and -1 is not a key.
            Assert.Equal(new[] { "Soft", "" }, new[] { PhysSoundTypeList.GetKey(1), PhysSoundTypeList.GetKey(3) });
            Assert.False(PhysSoundTypeList.HasKey(-1));
        }
    }
}
