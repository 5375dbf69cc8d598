/*
 * Grants its star once the count of destroyed star-target enemies for this star ID reaches num.
 * CheckCondition ignores its argument, so the star is set as soon as the count is met, during play
 * or at clear.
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
    public class StarTargetCondition : StarConditionBase
    {
        private int num;

        public void Init(int starID, int num)
        {
            base.Init(starID);
            if (num <= 0)
            {
                // 値が0以下の場合はStarFlagEnemyをすべて撃破
                this.num = EnemyManagerScript.Instance.GetStarFlagEnemyCount(starID);
            }
            else
            {
                this.num = num;
            }
        }

        /// <summary>
        /// With num 3, the third destroyed star-target enemy for this star meets the condition; if
        /// num came from a flag-enemy count of 0, the first check passes.
        /// </summary>
        public override void CheckCondition(bool isGameCleared)
        {
            if (EnemyManagerScript.Instance.GetDestroyedStarTargetCount(starID) >= num)
            {
                IsAccomplished = true;
            }
        }
    }
}
