/*
 * Thin wrapper that plays and stops the dust particle system assigned to DustEffect.
 */
using UnityEngine;

namespace Battle
{
    public class FighterEffectScript : MonoBehaviour
    {
        public ParticleSystem DustEffect;

        public void ShowEffect()
        {
            DustEffect.Play();
        }

        public void StopEffect()
        {
            DustEffect.Stop();
        }
    }
}
