/*
 * Lazily creates and caches one shared root GameObject. Tweener factories use it as the parent for
 * the objects they create.
 */
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.UI
{
    public class TweenerTools
    {
        public static GameObject RootTweenerObject
        {
            get { return rootTweenerObject ?? (rootTweenerObject = new GameObject("RootTweenerObject")); }
        }

        static GameObject rootTweenerObject;
    }
}
