// Stand-in for the Syranex SDK's NewLensCorrection, the image effect that bends an eye camera's
// picture for the viewer's lens. Nothing is rendered here: it holds the shader and strengths only.
using UnityEngine;

public class NewLensCorrection : MonoBehaviour
{
    public Shader LensCorrectionShader;
    public float strengthX;
    public float strengthY;
}
