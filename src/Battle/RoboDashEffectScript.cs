/*
 * Plays a ring particle effect turned to face a given direction and placed MoveLength units ahead
 * of this object along it; StopEffect halts it.
 */
using UnityEngine;

namespace Battle {
    public class RoboDashEffectScript : MonoBehaviour {
        public ParticleSystem RingEffect;
        public float MoveLength;

        public void ShowEffect(Vector3 direction) {
            Quaternion rotation = Quaternion.LookRotation(direction);
            this.RingEffect.transform.rotation = rotation;

            Vector3 position = this.transform.position + rotation * Vector3.forward * this.MoveLength;
            this.RingEffect.transform.position = position;

            this.RingEffect.Play();
        }

        public void StopEffect() {
            this.RingEffect.Stop();
        }
    }
}
