// Stand-in for the engine's GraphicRaycaster: while it is enabled the pointer reaches the graphics
// of its canvas; only the enabled flag is kept.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
