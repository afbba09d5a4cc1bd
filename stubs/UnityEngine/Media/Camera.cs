// Stand-in for the engine's Camera: nothing is rendered; a camera holds the settings the scripts
// give it.

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float depth { get; set; }

        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public int cullingMask { get; set; } = -1;

        public Color backgroundColor { get; set; }

        public DepthTextureMode depthTextureMode { get; set; } = DepthTextureMode.None;
    }
}
