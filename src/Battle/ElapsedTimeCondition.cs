/*
 * Grants its star once a set time has passed. Update adds deltaTime and, after the total exceeds
 * time, sets isElapsed and asks StarConditionScript to recheck every condition. CheckCondition
 * ignores its argument and then marks the star.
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
    public class ElapsedTimeCondition : StarConditionBase
    {
        private float time;
        private bool isElapsed;
        private float elapsedTime;

        public void Init(int starID, float time)
        {
            base.Init(starID);
            this.time = time;
        }

        private void Update()
        {
            elapsedTime += Time.deltaTime;

            // isElapsed is never reset, so every later frame calls CheckConditions again;
            // conditions already accomplished are skipped there.
            if (time < elapsedTime)
            {
                isElapsed = true;
                StarConditionScript.Instance.CheckConditions();
            }
        }

        public override void CheckCondition(bool isGameCleared)
        {
            if (isElapsed)
            {
                IsAccomplished = true;
                return;
            }
        }
    }
}
