/*
 * Fires when one enemy's HP falls to a fraction of its maximum. The parameters are the enemy ID
 * and that fraction.
 */
using UnityEngine;

namespace Battle
{
    public class EnemyHpTrigger : Trigger
    {
        private EnemyScript enemyScript;
        private float percentage;

        public override void SetParams(string[] param)
        {
            base.SetParams(param);
            int id = int.Parse(param[0]);
            percentage = float.Parse(param[1]);

            GameObject go = EnemyManagerScript.Instance.GetEnemy(id);
            enemyScript = go.GetComponent<EnemyScript>();
        }

        public override bool IsTriggered()
        {
            // Example: MaxHp 200 with 0.5 fires at NowHp 100 or less. A destroyed enemy compares
            // equal to null and also fires.
            if(enemyScript == null || enemyScript.NowHp <= enemyScript.MaxHp * percentage)
            {
                return true;
            }
            return false;
        }
    }
}
