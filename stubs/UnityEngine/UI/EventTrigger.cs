// Stand-in for the engine's EventTrigger, in the shape the host wires it: the scene hands pointer
// enter and exit on an object to methods of its components (the scripts' public OnPointerEnter,
// OnListButtonEnter and the like), as the inspector's trigger entries do.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public UnityEvent PointerEnter = new UnityEvent();
        public UnityEvent PointerExit = new UnityEvent();

        public void OnPointerEnter(PointerEventData eventData)
        {
            PointerEnter.Invoke();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            PointerExit.Invoke();
        }
    }
}
