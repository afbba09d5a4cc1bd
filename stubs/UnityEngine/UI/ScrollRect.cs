// Stand-in for the engine's ScrollRect: the vertical scroll position as a plain value from 0 (bottom)
// to 1 (top, where a list starts), and the event type that carries a scroll position.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private float verticalNormalizedPositionValue = 1f;

        public float verticalNormalizedPosition
        {
            get { return verticalNormalizedPositionValue; }
            set { verticalNormalizedPositionValue = Mathf.Clamp01(value); }
        }
    }
}
