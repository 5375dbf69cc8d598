/*
 * Grants its star at game clear when no active enemies remain. CheckCondition does nothing when
 * passed false; when passed true, it sets IsAccomplished once GetActiveEnemies returns an empty
 * array, and nothing here clears it again.
 */
using UnityEngine;

namespace Battle
{
    // 以下のSCはスター取得条件と共通
    // TARGET / SC_TARGET_{星番号}
    // STAGE_TIME / SC_STAGE_TIME_{星番号}
    // DESTROYED_ENEMY_COUNT / SC_DESTROYED_ENEMY_COUNT_{星番号}
    // PLAYER_HP / SC_PLAYER_HP_{星番号}
    // NONE / SC_NONE_{星番号}
    // CLEAR_TIME / SC_CLEAR_TIME_{星番号}
    public class AllEnemyDestructionCondition : StarConditionBase
    {
        public override void CheckCondition(bool isGameFinished)
        {
            if (!isGameFinished)
            {

                return;
            }

            var enemies = EnemyManagerScript.Instance.GetActiveEnemies();
            if (enemies.Length <= 0)
            {
                IsAccomplished = true;
            }
        }
    }
}
