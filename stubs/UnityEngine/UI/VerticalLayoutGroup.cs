// Stand-in for the engine's VerticalLayoutGroup: marks an object whose children the engine stacks
// vertically; nothing is laid out here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour
    {
    }
}
