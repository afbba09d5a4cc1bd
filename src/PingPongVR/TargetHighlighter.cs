/*
 * Shows a marker at a given point by fading its material's _Alpha up, then fades it out after a
 * lifetime. Start must run before Open, because Open relies on the transform, material and tweener
 * that Start prepares. Tweener ticks feed SetAlpha, so currentAlpha follows the last value
 * applied.
 */
using Ru.Mirefen.AirhockeyVR;

using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
    public class TargetHighlighter : MonoBehaviour
    {
        public static TargetHighlighter Instance { get; private set; }
        
        public float Speed = 3f;

        private Material targetMaterial;
        private float currentAlpha;
        private ThirtyFPSFloatTweener floatTweener;
        private Transform targetTransform;

        public void Open(Vector3 position, float lifeTime)
        {
            targetTransform.position = position;
            Open();
            // Cancelling first makes a repeated Open restart the lifetime, so an earlier timer
            // cannot close the marker early. Invoke finds Close by name, so renaming Close breaks
            // this.
            CancelInvoke("Close");
            Invoke("Close", lifeTime);
        }

        private void Open()
        {
            floatTweener.Tween(currentAlpha, 1f, Speed);
        }

        private void Close()
        {
            floatTweener.Tween(currentAlpha, 0f, Speed);
        }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            targetMaterial = GetComponent<Renderer>().material;
            targetTransform = GetComponent<Transform>();
            SetAlpha(currentAlpha);
            floatTweener = ThirtyFPSFloatTweener.CreateTweener();
            floatTweener.OnTick += OnAlphaTick;
        }

        private void OnAlphaTick(float alpha)
        {
            SetAlpha(alpha);
        }

        private void SetAlpha(float alpha)
        {
            currentAlpha = alpha;
            targetMaterial.SetFloat("_Alpha", currentAlpha);
        }
    }
}
