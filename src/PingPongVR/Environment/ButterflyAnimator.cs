/*
 * Keeps the Animator's SpeedMultiplier parameter equal to TimeScaleTool's multiplier, updating it
 * each time that tool raises its change event once Start has subscribed.
 */
using Ru.Mirefen.Tools;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Environment {
    public class ButterflyAnimator : MonoBehaviour {
        private Animator animator;

        private void Start() {
            animator = GetComponent<Animator>();
            TimeScaleTool.OnTimeScaleChanged += OnTimeScaleChanged;
        }

        private void OnDestroy() {
            TimeScaleTool.OnTimeScaleChanged -= OnTimeScaleChanged;
        }

        private void OnTimeScaleChanged() {
            animator.SetFloat("SpeedMultiplier", TimeScaleTool.TimeScaleMultiplier);
        }
    }
}
