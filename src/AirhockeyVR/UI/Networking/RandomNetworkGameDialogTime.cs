/*
 * Counts real-time seconds while enabled. OnTick receives 1 through TickCount, one per second, and
 * then OnTickCountEnd runs, so the default of 30 ends the run after about 30 seconds. Disabling
 * stops the timer, and the next enable starts again from 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI.Networking
{
    public class RandomNetworkGameDialogTime : VisibilityBehaviour
    {
        public int TickCount = 30;

        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
            StartCoroutine("TimerRoutine");
        }

        protected virtual void OnDisable()
        {
            StopCoroutine("TimerRoutine");
        }

        protected virtual void OnTick(int second)
        {
        }

        protected virtual void OnTickCountEnd()
        {
        }

        IEnumerator TimerRoutine()
        {
            for (int i = 1; i <= TickCount; i++)
            {
                yield return new WaitForSecondsRealtime(1.0f);
                OnTick(i);
            }
            OnTickCountEnd();
        }
    }
}
