/*
 * Turns the user's gaze into a vertical look value while the pointer is over this rect. Each frame
 * while entered, Update intersects the gaze ray with the plane through this transform facing its
 * forward axis. The hit is then normalized by height. LookHeight returns that value only while
 * entered, and 0 otherwise.
 */
using Ru.Mirefen.PingPongVR;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ru.Mirefen.AirhockeyVR.UI.LookScroll
{
    public class LookScrollViewport : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private bool isPointerEnter;
        private Transform centerEyeAnchor;
        private float lookHeight;
        private float semiHeight;

        public float LookHeight
        {
            get
            {
                if (isPointerEnter)
                    return lookHeight;
                else
                    return 0;
            }
        }

        public float RectHeight { get; private set; }

        public void OnPointerEnter(PointerEventData eventData)
        {
            isPointerEnter = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            isPointerEnter = false;
        }

        private void Awake()
        {
            // Measured once, so later resizing of the rect is not reflected.
            RectHeight = GetComponent<RectTransform>().GetHeight();
            semiHeight = RectHeight / 2;
        }

        private void Start()
        {
            centerEyeAnchor = PingPongCamera.Instance.GazeTransformHolder.GazeTransform;
        }

        private void Update()
        {
            if (isPointerEnter)
            {
                Vector3 localPoint;
                MathTools.LinePlaneIntersection(out localPoint,
                    centerEyeAnchor.position, centerEyeAnchor.forward, transform.forward, transform.position
                    );
                localPoint = transform.InverseTransformPoint(localPoint);
                localPoint.y = localPoint.y + semiHeight;
                // E.g. with semiHeight 50, a hit at local y −25 gives 0.5 and a hit at 0 gives 1;
                // the next line clamps the result to [−1,1].
                float currentHeight = localPoint.y / semiHeight;
                lookHeight = Mathf.Clamp(currentHeight, -1, 1);
            }
        }
    }
}
