/*
 * Shows the Cursor while the pointer is over this element; with Reversed set, entering only hides
 * it. isEntered records whether this element showed the cursor, so OnDisable hides it only in that
 * case.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class CursorController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public bool Reversed;
        public Cursor Cursor;

        private bool isEntered;

        public void OnPointerEnter(PointerEventData eventData)
        {
            Cursor.Visibility = Reversed == false;
            isEntered = Reversed == false;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Cursor.Visibility = false;
            isEntered = false;
        }

        private void OnDisable()
        {
            if (isEntered)
            {
                Cursor.Visibility = false;
                isEntered = false;
            }
        }
    }
}
