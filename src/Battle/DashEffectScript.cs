/*
 * Controls a dash ParticleSystem placed around its parent in one of four directions.
 * ChangeDirection moves the effect 15 units to the chosen side, sets its yaw to match, and sets
 * the particles' start rotation and width, using 40 for the sides instead of 5. ShowDashEffect
 * applies a direction, plays the particles, and tweens a value from 1 to 0 over the given time
 * with iTween, stopping the particles when the tween completes.
 */
using UnityEngine;

namespace Battle
{
	public class DashEffectScript : Pauser
	{
        private ParticleSystem dashEffect;

		private void Awake (){
            base.Start();
            this.dashEffect = this.GetComponent<ParticleSystem> ();
		}

		public void PlayEffect(){
            this.dashEffect.Play();
		}

		public void StopEffect(){
            this.dashEffect.Stop();
		}

        public void SetRotationX(float degreeX)
        {
            var main = this.dashEffect.main;
            // Particle start rotation is in radians, so degrees are converted.
            main.startRotationX = Mathf.Deg2Rad * degreeX;
        }

		public void ChangeDirection(DashEffectDirection direction){
			float dir = 0;
            float sizeX = 5;

            // A direction outside the four cases keeps yaw 0 and width 5 and leaves the position
            // unchanged.
            switch (direction)
			{
                case DashEffectDirection.FRONT:
                    dir = 0;
                    this.gameObject.transform.localPosition = new Vector3(0, 0,15);
                    break;
                case DashEffectDirection.BACK:
                    dir = 180;
                    this.gameObject.transform.localPosition = new Vector3(0, 0,-15);
                    break;
                case DashEffectDirection.LEFT:
                    dir = -90;
                    this.gameObject.transform.localPosition = new Vector3(-15, 0, 0);
                    sizeX = 40;
                    break;
				case DashEffectDirection.RIGHT:
                    dir = 90;
                    this.gameObject.transform.localPosition = new Vector3(15, 0, 0);
                    sizeX = 40;
                    break;
            }

            var main = this.dashEffect.main;
            // The x and z Euler angles are kept; only the yaw is set.
            this.gameObject.transform.localRotation = Quaternion.Euler(this.gameObject.transform.localEulerAngles.x, dir, this.gameObject.transform.localEulerAngles.z);
			main.startRotationYMultiplier = Mathf.Deg2Rad * dir;
			// Sets start rotation X to 90 degrees, replacing any value from an earlier
			// SetRotationX.
			main.startRotationX = Mathf.PI / 2;
			main.startSizeXMultiplier = sizeX;
		}

		public void ShowDashEffect (DashEffectDirection direction, float time)
		{
            this.ChangeDirection(direction);
            this.dashEffect.Play();
            // The tween acts only as a timer: its update callback ignores the value.
            iTween.ValueTo(base.gameObject, iTween.Hash(new object[]{
				"time",
				time,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"OnDashEffectUpdate",
				"onupdatetarget",
				base.gameObject,
				"oncomplete",
				"OnDashEffectComplete",
				"oncompletetarget",
				base.gameObject
			}));
		}

		private void OnDashEffectUpdate()
		{

		}

		private void OnDashEffectComplete()
		{
            this.dashEffect.Stop();
		}
    }
}
