using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        // a simple script to scale the size, speed and lifetime of a particle system
        public float multiplier = 1f;


        private void Start()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem system in systems) 
			{
				var main = system.main;
				main.startSizeMultiplier *= multiplier;
				main.startSpeedMultiplier *= multiplier;
				// Lifetime moves halfway toward 1, so a multiplier of 2 makes lifetime times 1.5
				// while size and speed double.
				main.startLifetimeMultiplier *= Mathf.Lerp (multiplier, 1, 0.5f);
				// Clear and Play restart the systems so the scaled values apply to new particles.
				system.Clear();
				system.Play();
			}
        }
    }
}
