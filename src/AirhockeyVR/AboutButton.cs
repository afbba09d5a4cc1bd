using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Ru.Mirefen.AirhockeyVR
{
    public class AboutButton : MonoBehaviour
    {
        public CopyrightCanvas Copyright;

        // Use this for initialization
        void Start ()
        {
            GetComponent<Button>().onClick.AddListener(() => { Copyright.Open = true; });
            
            // Start expects a PointnerEnterExitController on the same GameObject as the Button.
            PointnerEnterExitController pointerController = GetComponent<PointnerEnterExitController>();
            pointerController.OnExit.AddListener(OnExit);
        }

        void OnExit()
        {
            Copyright.Open = false;
        }

        void OnEnter()
        {
            Copyright.Open = true;
        }
    }
}
