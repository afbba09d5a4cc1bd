// Stand-in for the engine's UIBehaviour: the MonoBehaviour base of the UI components, whose message
// methods subclasses override.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }
    }
}
