/*
 * Runs a layout's open and close animations from its own GameObject under the tweener root. This
 * lets coroutines start while the layout itself is inactive. Both routines step
 * Target.OpenedIndex, so either one resumes from wherever the other stopped.
 */
using System.Collections;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class AnimatedVerticalLayoutTweener : MonoBehaviour
    {
        public AnimatedVerticalLayout Target;

        public static AnimatedVerticalLayoutTweener CreateTweener(AnimatedVerticalLayout animatedVerticalLayout)
        {
            var gameObject = new GameObject("AnimatedVerticalLayoutTweener", new[] { typeof(AnimatedVerticalLayoutTweener) });
            gameObject.transform.parent = TweenerTools.RootTweenerObject.transform;
            var tweenerComponent = gameObject.GetComponent<AnimatedVerticalLayoutTweener>();
            tweenerComponent.Target = animatedVerticalLayout;
            return tweenerComponent;
        }

        public void StartOpenRoutine()
        {
            // Coroutines are started by name because StopCoroutine with a string only stops
            // coroutines started that way.
            StopCoroutine(nameof(CloseRoutine));
            StartCoroutine(nameof(OpenRoutine));
        }

        public void StartCloseRoutine()
        {
            StopCoroutine(nameof(OpenRoutine));
            StartCoroutine(nameof(CloseRoutine));
        }

        private IEnumerator OpenRoutine()
        {
            Target.gameObject.SetActive(true);
            while (Target.OpenedIndex < Target.LayoutChildrens.Count - 1)
            {
                Target.OpenedIndex++;
                Target.LayoutChildrens[Target.OpenedIndex].FadeIn();
                // The wait is in real time, so the stagger continues at time scale zero. E.g. with
                // three items the index goes 0, 1, 2, with a Speed wait after each.
                yield return new WaitForSecondsRealtime(Target.Speed);
            }
        }

        private IEnumerator CloseRoutine()
        {
            while (Target.OpenedIndex >= 0)
            {
                Target.LayoutChildrens[Target.OpenedIndex].FadeOut();
                Target.OpenedIndex--;
                yield return new WaitForSecondsRealtime(Target.Speed);
            }
            Target.gameObject.SetActive(false);
        }
    }
}
