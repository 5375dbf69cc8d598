/*
 * Tracks a weapon cooldown on a hideable HUD element. StartCooltime records the duration, resets
 * elapsed time and clears IsCooled. Update advances the elapsed time, fills the slider with
 * elapsed divided by coolTime capped at 1, and plays the Reloaded animation once, on the first
 * frame the elapsed time exceeds the duration.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class UiFireButtonScript : UiHideableScript
    {
        public Slider CoolTimeSlider;
        public Animator ReloadedAnim;

        private float coolTime;
        private float elapsedTime;

        public bool IsCooled { get; private set; }

        // Use this for initialization
        void Start()
        {
            IsCooled = true;
        }

        // Update is called once per frame
        void Update()
        {
            // The comparison is strict, and on the frame it passes no time is added. After that
            // the else branch keeps counting, and Mathf.Min holds the slider at 1. Example:
            // coolTime 2 and 1.5 s elapsed give a slider value of 0.75.
            if (!IsCooled && elapsedTime > coolTime)
            {
                ReloadedAnim.Play("Reloaded");
                IsCooled = true;
            }
            else
            {
                elapsedTime += Time.deltaTime;
            }
            CoolTimeSlider.value = Mathf.Min(elapsedTime / coolTime, 1.0f);
        }

        public void StartCooltime(float coolTime)
        {
            this.coolTime = coolTime;
            elapsedTime = 0.0f;
            IsCooled = false;
        }
    }
}
