/*
 * Plays the puck's death effect. Death spawns the particle prefab at the puck, hides its renderer
 * and keeps IsDying true for TimeToDeath seconds. DoLive removes the particle and shows the
 * renderer again.
 */
using System.Collections;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class WasherDeath : MonoBehaviour
    {
        public bool IsDying { get; private set; }
        public GameObject DeathParticle;
        public Renderer Renderer;
        public float TimeToDeath = 1f;
        GameObject deathParticleInstance;
        public void Death()
        {
            StartCoroutine(DeathRoutine());
        }

        public void DoLive()
        {
            // Without a prior Death there is no particle, and DoLive only re-enables the renderer.
            if(deathParticleInstance)
            {
                Destroy(deathParticleInstance);
                deathParticleInstance = null;
            }
            Renderer.enabled = true;
        }

        IEnumerator DeathRoutine()
        {
            IsDying = true;
            deathParticleInstance = Instantiate(DeathParticle, transform.position, Quaternion.identity);
            Renderer.enabled = false;
            yield return new WaitForSeconds(TimeToDeath);
            // DoLive does not touch IsDying; the flag clears only when this wait ends.
            IsDying = false;
        }
    }
}
