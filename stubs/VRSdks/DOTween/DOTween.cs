// Stand-in for DOTween's hidden update driver: on first use it makes a "DOTween" object whose
// component advances every running tween by the frame's scaled deltaTime in Update. A new scene
// drops all tweens and the driver with them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
    internal static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();
        private static DOTweenComponent runner;

        static DOTween()
        {
            Engine.ResetRequested += () =>
            {
                tweens.Clear();
                runner = null;
            };
        }

        internal static void Add(Tweener tween)
        {
            if (runner == null)
            {
                runner = new GameObject("DOTween").AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToList())
            {
                if (!tween.Advance(deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
