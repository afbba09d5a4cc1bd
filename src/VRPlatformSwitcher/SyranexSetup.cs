/*
 * Builds a side-by-side stereo rig for the Syranex SDK from the rig's own camera objects. Attach
 * configures the right and left eye cameras with eye switching and lens correction, adds a black
 * background camera, and puts a VRCamera on the root. It also disables the center-eye camera and
 * makes the tracking space copy the VR camera's rotation. Detach removes those components and
 * enables the center-eye camera again.
 */
using UnityEngine;

namespace Ru.Mirefen.VRPlatformSwitcher
{
	public class SyranexSetup : DefaultSetup
	{
		private Shader lensCorrectionShader;

		public SyranexSetup(IGameObjectSource gameObjectSource, IPropertySource propertySource) : base(gameObjectSource, propertySource)
		{
			// Looked up once per setup; Shader.Find returns null if the shader is not in the
			// build, and that null is passed on to each lens correction.
			lensCorrectionShader = Shader.Find("Syranex/LensCorrection");
		}

		public override void Attach()
		{
			SetupCamera(GameObjectSource.RCamera, true);
			SetupCamera(GameObjectSource.LCamera, false);
			SetupDummyCamera();
			SetupRootVRCamera();

		}

		public override void Detach()
		{
			ResetCamera(GameObjectSource.LCamera);
			ResetCamera(GameObjectSource.RCamera);
			ResetDummyCamera();
			ResetRootVRCamera();
		}

		private void ResetCamera(GameObject target)
		{
			AttachUtility.DetachComponent<Camera>(target);
			AttachUtility.DetachComponent<ChangeCameraEye>(target);
			AttachUtility.DetachComponent<NewLensCorrection>(target);
		}

		private void SetupCamera(GameObject target, bool isRightCamera)
		{
			SetupCameraComponent(target, isRightCamera);
			AttachUtility.AttachComponent<ChangeCameraEye>(target);
			SetupLensCorrection(target);
		}

		private void SetupRootVRCamera()
		{
			VRCamera vrCamera = AttachUtility.AttachComponent<VRCamera>(GameObjectSource.Root);
			vrCamera.distanceBetweenEyes = 0.2f;
			vrCamera.mouseSensitivity = 5f;

			// Turned off so it does not render alongside the stereo pair; ResetRootVRCamera turns
			// it back on.
			GameObjectSource.CenterEyeAnchor.GetComponent<Camera>().enabled = false;

			SyranexTrackingSpaceFixer trackingSpaceFixer = AttachUtility.AttachComponent<SyranexTrackingSpaceFixer>(GameObjectSource.TrackingSpace);
            trackingSpaceFixer.Target = GameObjectSource.VRCamera.transform;
		}

		private void ResetRootVRCamera()
		{
			AttachUtility.DetachComponent<VRCamera>(GameObjectSource.Root);
			GameObjectSource.CenterEyeAnchor.GetComponent<Camera>().enabled = true;
			AttachUtility.DetachComponent<SyranexTrackingSpaceFixer>(GameObjectSource.TrackingSpace);
        }

		private void SetupDummyCamera()
		{
			Camera dummyCamera = AttachUtility.AttachComponent<Camera>(GameObjectSource.DummyCamera);

			// Depth -100 renders first and cullingMask 0 draws no objects, so this camera only
			// clears the screen to black beneath the eye cameras at depth -1.
			dummyCamera.depth = -100;
			dummyCamera.clearFlags = CameraClearFlags.SolidColor;
			dummyCamera.cullingMask = 0;
			dummyCamera.backgroundColor = Color.black;
		}

		private void ResetDummyCamera()
		{
			AttachUtility.DetachComponent<Camera>(GameObjectSource.DummyCamera);
		}

		private void SetupCameraComponent(GameObject target, bool isRight)
		{
			Camera camera = AttachUtility.AttachComponent<Camera>(target);
			// Each eye sits 0.1 to its side, 0.2 apart in total, which matches the
			// distanceBetweenEyes set on the VRCamera.
			camera.transform.localPosition = isRight ? new Vector3(0.1f, 0f, 0f) : new Vector3(-0.1f, 0f, 0f);
			camera.fieldOfView = 80f;
			// Splits the viewport: the right eye covers x from 0.5 to 1 and the left eye 0 to 0.5,
			// each at full height.
			camera.rect = new Rect(isRight ? 0.5f : 0f, 0f, 0.5f, 1f);
			camera.depth = -1;
			camera.nearClipPlane = 0.1f;
		}

		private void SetupLensCorrection(GameObject target)
		{
			NewLensCorrection lensCorrection = AttachUtility.AttachComponent<NewLensCorrection>(target);
			lensCorrection.LensCorrectionShader = lensCorrectionShader;
			lensCorrection.strengthX = 0.7f;
			lensCorrection.strengthY = 0.7f;
		}
	}
}
