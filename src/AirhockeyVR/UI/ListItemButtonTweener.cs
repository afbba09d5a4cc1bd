/*
 * Fades a ListItemButton on each ThirtyFPSTween tick. StartFadeIn and StartFadeOut only switch the
 * state. Each tick then moves Target.Alpha by Target.Speed × deltaTime through ApplyAlpha until it
 * reaches its bound, then returns to Idle. The fade-in bound is the disabler's DisableAlpha while
 * that disabler is not enabled, otherwise 1.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class ListItemButtonTweener : MonoBehaviour
    {
        private enum State
        {
            Idle,
            FadeOut,
            FadeIn,
        }

        public ListItemButton Target;
        public CanvasGroupDisabler TargeDisabler;
        private State currentState = State.Idle;


        public static ListItemButtonTweener CreateTweener(ListItemButton listItemButton)
        {
            var gameObject = new GameObject("ListItemButtonTweener", new[] {typeof(ListItemButtonTweener)});
            gameObject.transform.parent = TweenerTools.RootTweenerObject.transform;
            var tweenerComponent = gameObject.GetComponent<ListItemButtonTweener>();
            tweenerComponent.Target = listItemButton;
            // This is null when the item has no CanvasGroupDisabler, and then the fade-in bound is
            // 1.
            tweenerComponent.TargeDisabler = listItemButton.GetComponent<CanvasGroupDisabler>();
            return tweenerComponent;
        }

        public void StartFadeIn()
        {
            currentState = State.FadeIn;
        }

        public void StartFadeOut()
        {
            currentState = State.FadeOut;
        }

        private void Awake()
        {
            // Awake runs inside the GameObject constructor in CreateTweener, before Target is set.
            // That is harmless, because the Idle state never reads Target.
            ThirtyFPSTween.Instance.OnTick += OnUpdate;
        }

        private void OnUpdate(float time, float deltaTime)
        {
            switch (currentState)
            {
                case State.Idle:
                    break;
                case State.FadeIn:
                    HandleFadeIn(deltaTime);
                    break;
                case State.FadeOut:
                    HandeFadeOut(deltaTime);
                    break;
            }
        }

        private void HandleFadeIn(float deltaTime)
        {
            float maxAlpha = MaxAlpha();
            if (Target.Alpha < maxAlpha)
            {
                // The fade stops on the first tick that finds Alpha at or above the bound. A bound
                // below 1 can therefore be passed by up to one step. With bound 1, ApplyAlpha's
                // clamp lands it exactly on 1.
                Target.Alpha += Target.Speed*deltaTime;
                Target.ApplyAlpha(Target.Alpha);
            }
            else
            {
                currentState = State.Idle;
            }
        }

        private void HandeFadeOut(float deltaTime)
        {
            if (Target.Alpha > 0)
            {
                Target.Alpha -= Target.Speed*deltaTime;
                Target.ApplyAlpha(Target.Alpha);
            }
            else
            {
                currentState = State.Idle;
            }
        }

        private float MaxAlpha()
        {
            if (TargeDisabler != null && TargeDisabler.IsEnabled == false)
                return TargeDisabler.DisableAlpha;
            else
                return 1;
        }
    }
}
