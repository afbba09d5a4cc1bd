/*
 * Plays the pre-game countdown on the shared MessagesController. The keys "3", "2", "1" and "0"
 * are shown one real-time second apart, then the panel hides and OnTweenEnd fires, about four
 * seconds in all. Instances are created under the common tweener root.
 */
using Ru.Mirefen.AirhockeyVR.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR
{
    public class PlayBeginsTweener : MonoBehaviour
    {
        public UnityEvent OnTweenEnd = new UnityEvent();

        public static PlayBeginsTweener CreateTweener()
        {
            var tweenerObject = new GameObject("PlayBeginsTweener", typeof(PlayBeginsTweener));
            tweenerObject.transform.parent = TweenerTools.RootTweenerObject.transform;
            var tweener = tweenerObject.GetComponent<PlayBeginsTweener>();
            return tweener;
        }

        public void Show()
        {
            // Stopping by name first makes Show restart the countdown from 3 if one is already
            // running.
            StopCoroutine("Routine");
            StartCoroutine("Routine");
        }

        IEnumerator Routine()
        {
            MessagesController.Instance.Visibility = true;
            
            for (int i = 3; i >= 0; i--)
            {
                MessagesController.Instance.LocalizedKey = i.ToString();
                yield return new WaitForSecondsRealtime(1.0f);
            }
            
            MessagesController.Instance.Visibility = false;
            
            OnTweenEnd.Invoke();
        }
    }
}
