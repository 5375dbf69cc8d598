/*
 * Fires when the player's HP is at or below a fraction of MaxHp.
 */
using UnityEngine;

namespace Battle
{
    public class PlayerHpTrigger : Trigger
    {
        private float percentage;

        public override void SetParams(string[] param)
        {
            base.SetParams(param);
            percentage = float.Parse(param[0]);
        }

        public override bool IsTriggered()
        {
            // Example: MaxHp 1000 with 0.5 fires at 500 or less.
            if (PlayerScript.Instance.NowHp <= PlayerScript.Instance.MaxHp * percentage)
            {
                return true;
            }
            return false;
        }
    }
}
