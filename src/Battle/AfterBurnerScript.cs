/*
 * Controls the afterburner particle effect. On Start it caches the effect's base size and lifetime
 * multipliers and attaches itself at zero offset to the object tagged AfterBurnerPos. SetPower
 * scales those cached bases. ShowEffect plays the effect for a given time through a coroutine that
 * restarts if called again.
 */
using System.Collections;
using UnityEngine;

namespace Battle
{
	public class AfterBurnerScript : Pauser
	{
		private ParticleSystem afterBurnerEffect;
        /// <summary>
        /// Base values captured in Start. SetPower always scales from these, so repeated calls do
        /// not compound: power 0.5 twice still gives half size, not a quarter.
        /// </summary>
        private float sizeMultiplier;
        private float lifetimeMultiplier;
		
		protected override void Start()
		{
			base.Start();
			
			this.afterBurnerEffect = this.GetComponent<ParticleSystem>();
            
            ParticleSystem.MainModule main = this.afterBurnerEffect.main;
            this.sizeMultiplier = main.startSizeMultiplier;
            this.lifetimeMultiplier = main.startLifetimeMultiplier;
			
			// Requires an object tagged AfterBurnerPos at Start, or the parent assignment throws.
			GameObject afterBurnerPoint = GameObject.FindGameObjectWithTag("AfterBurnerPos");
			this.transform.parent = afterBurnerPoint.transform;
			this.transform.localPosition = Vector3.zero;
			this.transform.localRotation = Quaternion.identity;
		}

		public void PlayEffect()
		{
			this.afterBurnerEffect.Play();
		}

		public void StopEffect()
		{
			this.afterBurnerEffect.Stop();
		}

		/// <returns><c>true</c>, if playing was ised, <c>false</c> otherwise.</returns>
		public bool IsPlaying()
		{
			return this.afterBurnerEffect.isPlaying;
		}

		/// <param name="direction">Direction.</param>
		public void ChangeDirection(DashEffectDirection direction)
		{
			float angle = 0;
			float angleY = 0;
			
			// Angles chosen per direction: FRONT 180, LEFT 90, RIGHT -90, and BACK 0 with a y
			// angle of -60.
			switch(direction)
			{
			case DashEffectDirection.FRONT:
				angle = 180;
				break;
			case DashEffectDirection.BACK:
				angle = 0;
	            angleY = -60;
				break;
			case DashEffectDirection.LEFT:
				angle = 90;
				break;
			case DashEffectDirection.RIGHT:
				angle = -90;
				break;
			}
		}
        
        public void SetPower(float power)
        {
            // MainModule is a struct handle; writes through it still change the particle system.
            ParticleSystem.MainModule main = this.afterBurnerEffect.main;
            main.startSizeMultiplier = this.sizeMultiplier * power;
            main.startLifetimeMultiplier = this.lifetimeMultiplier * power;
        }

		/// <param name="direction">Direction.</param>
		/// <param name="time">Time.</param>
		public void ShowEffect(DashEffectDirection direction, float time)
		{
			this.ChangeDirection(direction) ;

			// Stopping by name before restarting means a new call replaces the remaining time of
			// the previous one. This only works because the coroutine is also started by its
			// string name.
			this.StopCoroutine("ShowEffectCoroutine");
			StartCoroutine("ShowEffectCoroutine", time);
		}

        /// <returns>The effect coroutine.</returns>
        /// <param name="time">Time.</param>
        private IEnumerator ShowEffectCoroutine(float time)
		{
            this.afterBurnerEffect.Play();
            yield return new WaitForSeconds(time);
            this.afterBurnerEffect.Stop();
		}
	}
}
