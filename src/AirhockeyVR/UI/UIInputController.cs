/*
 * Declares an enter-state interface with enter and exit events, an empty controller component, and
 * UIZone. UIZone is a UI Graphic that logs pointer enter and exit and raises them again as
 * UnityEvents.
 */
using Ru.Mirefen.AirhockeyVR.Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public interface IEnterState
    {
        UnityEvent OnEnterEvent { get; set; }
        UnityEvent OnExitEvent { get; set; }

        bool IsEntered { get; set; }
    }

    public class UIInputController : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }

    /// <summary>
    /// Because UIZone derives from Graphic, a graphic raycaster can hit it, so it receives pointer
    /// enter and exit without another graphic on the object.
    /// </summary>
    public class UIZone : Graphic, IPointerEnterHandler, IPointerExitHandler
    {
        public UnityEngine.Events.UnityEvent OnEnter;
        public UnityEngine.Events.UnityEvent OnExit;

        public void OnPointerEnter(PointerEventData eventData)
        {
            Debug.Log("OnPointerEnter " + gameObject.name);
            OnEnter.Invoke();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Debug.Log("OnPointerExit " + gameObject.name);
            OnExit.Invoke();
        }

        protected override void Awake()
        {
            base.Awake();
            // Sets the zone's renderer alpha to fully opaque after the base Graphic setup runs.
            GetComponent<CanvasRenderer>().SetAlpha(1f);
        }
    }
}
