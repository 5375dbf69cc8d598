/*
 * Fires when either the player's HP or energy drops to the same fraction of its own maximum.
 */
using UnityEngine;

namespace Battle
{
    public class PlayerHpEnTrigger : Trigger
    {
        private float percentage;

        public override void SetParams(string[] param)
        {
            base.SetParams(param);
            percentage = float.Parse(param[0]);
        }

        public override bool IsTriggered()
        {
            // Example: 0.1 with MaxHp 100 fires at 10 HP even if energy is full.
            if (PlayerScript.Instance.NowHp <= PlayerScript.Instance.MaxHp * percentage ||
                PlayerScript.Instance.NowEnergy <= PlayerScript.Instance.MaxEnergy * percentage)
            {
                return true;
            }
            return false;
        }
    }
}
