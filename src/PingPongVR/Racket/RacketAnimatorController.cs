/*
 * Fires the animator's Hit trigger on request and keeps its SpeedMultiplier parameter equal to
 * TimeScaleTool.TimeScaleMultiplier whenever the time scale changes.
 */
using Ru.Mirefen.Tools;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Racket
{
    public class RacketAnimatorController : MonoBehaviour {
        public Animator TargetAnimator;

        public void MakeHit() {
			TargetAnimator.SetTrigger( "Hit" );
		}

        void Start(){
            TimeScaleTool.OnTimeScaleChanged += OnTimeScaleChanged;
		}

        void OnDestroy(){
            TimeScaleTool.OnTimeScaleChanged -= OnTimeScaleChanged;
		}

        void OnTimeScaleChanged() {
            TargetAnimator.SetFloat( "SpeedMultiplier", TimeScaleTool.TimeScaleMultiplier );
		}
	}
}
