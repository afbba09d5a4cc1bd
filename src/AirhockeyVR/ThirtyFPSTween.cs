/*
 * Shared ticker that raises its three tick delegates at most about thirty times a second. It uses
 * unscaled time, so timescale changes and pauses do not slow it. The single instance is created on
 * first access, on a new GameObject placed under TweenerTools.RootTweenerObject.
 */
using System;
using Ru.Mirefen.AirhockeyVR.UI;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
	public class ThirtyFPSTween : MonoBehaviour
	{
		const float StepTime = 1f/30f;

		public Action<float, float> OnTick = (time, deltaTime) => {};
		public Action<float> OnTickWithDeltaTime = deltaTime => {};
		public Action OnTickWithoutParams = () => {};
		
		static ThirtyFPSTween instance;

		public static ThirtyFPSTween Instance
		{
			get { return instance ?? (instance = CreateTweener()); }
		}

		float lastStepTime;
		float deltaTime;
		float time;

		static ThirtyFPSTween CreateTweener()
		{
			var obj = new GameObject("ThirtyFPSTween", new Type[] {typeof(ThirtyFPSTween)})
			{
				transform =
				{
					parent = TweenerTools.RootTweenerObject.transform
				}
			};

			var tween = obj.GetComponent<ThirtyFPSTween>();
			return tween;
		}
		
		void Update()
		{
			time = Time.unscaledTime;
			// The delta accumulates over skipped frames. At 60 frames per second, ticks fire every
			// second frame with deltaTime near 0.033.
			deltaTime += Time.unscaledDeltaTime;

			// At most one tick fires per frame, so below 30 frames per second the ticks follow the
			// frame rate.
			if (lastStepTime + StepTime > time)
			{
				return;
			}

			OnTick(time, deltaTime);
			OnTickWithDeltaTime.Invoke(deltaTime);
			OnTickWithoutParams.Invoke();

			lastStepTime = time;
			deltaTime = 0;
		}
	}
}
