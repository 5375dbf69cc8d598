/*
 * Fires once EnemyManagerScript reports every listed enemy ID destroyed. An empty list fires at
 * once.
 */
using UnityEngine;

namespace Battle
{
    public class EnemyDestroyedTrigger : Trigger
    {
        private int[] enemyIDs;

        public override void SetParams(string[] param)
        {
            base.SetParams(param);
            enemyIDs = System.Array.ConvertAll(param, int.Parse);
        }

        public override bool IsTriggered()
        {
            // Stops at the first enemy that is still alive.
            foreach (int enemyID in enemyIDs)
            {
                // 倒してなかったらfalseを返す
                if(!EnemyManagerScript.Instance.IsDestroyedEnemy(enemyID))
                {
                    return false;
                }
            }
            // 全部倒していたら
            return true;
        }
    }
}
