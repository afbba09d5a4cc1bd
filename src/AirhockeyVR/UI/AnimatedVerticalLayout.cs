/*
 * Holds the state of a drop list of ListItemButtons that opens and closes one item at a time.
 * OpenedIndex is the last faded-in item, or -1 when closed. It is shared with
 * AnimatedVerticalLayoutTweener, whose coroutines step it. Start hides every item instantly and
 * deactivates the list.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class AnimatedVerticalLayout : MonoBehaviour
    {
        public float Speed = 0.25f;
        public System.Collections.Generic.List<ListItemButton> LayoutChildrens;

        public int OpenedIndex = -1;
        public bool IsClosed {  get { return OpenedIndex == -1; } }
        public bool Inverse;

        private VerticalLayoutGroup verticalLayout;
        private AnimatedVerticalLayoutTweener tweener;

        public void Open()
        {
            tweener.StartOpenRoutine();
        }

        public void Close()
        {
            tweener.StartCloseRoutine();
        }

        private void Awake()
        {
            verticalLayout = GetComponent<VerticalLayoutGroup>();
            LayoutChildrens = verticalLayout.GetComponentsInChildren<ListItemButton>().ToList();
            // Inverse reverses the order in which items are revealed and hidden.
            if (Inverse)
                LayoutChildrens.Reverse();
            tweener = AnimatedVerticalLayoutTweener.CreateTweener(this);
        }

        private void Start()
        {
            LayoutChildrens.ForEach(x => x.InstantFadeOut());
            gameObject.SetActive(false);
        }
    }
}
