// Stand-in for the Google Cardboard SDK's Cardboard component, which runs the phone-in-viewer
// session on the rig's root. No viewer here: the scripts only attach and detach it.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
}
