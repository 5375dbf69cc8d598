/*
 * Fires when the player's energy is at or below a fraction of MaxEnergy.
 */
using UnityEngine;

namespace Battle
{
    public class PlayerEnTrigger : Trigger
    {
        private float percentage;

        public override void SetParams(string[] param)
        {
            base.SetParams(param);
            percentage = float.Parse(param[0]);
        }

        public override bool IsTriggered()
        {
            // Example: MaxEnergy 100 with 0.5 fires at 50 or less.
            if(PlayerScript.Instance.NowEnergy <= PlayerScript.Instance.MaxEnergy * percentage)
            {
                return true;
            }
            return false;
        }
    }
}
