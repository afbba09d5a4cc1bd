// Stand-in for the engine's CanvasGroup: the alpha and interactable flag a UI object gives itself
// and its children.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float alphaValue = 1f;
        [SerializeField]
        private bool interactableValue = true;

        public float alpha
        {
            get { return alphaValue; }
            set { alphaValue = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return interactableValue; }
            set { interactableValue = value; }
        }
    }
}
