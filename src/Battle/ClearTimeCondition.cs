/*
 * Grants its star when the game is cleared within a time limit. Update adds deltaTime every frame
 * once the component is running, and CheckCondition compares against the limit only when passed
 * true.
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
    public class ClearTimeCondition : StarConditionBase
    {
        private float time;
        private float elapsedTime;

        public new void Init(int starID, float time)
        {
            base.Init(starID);
            this.time = time;
        }

        private void Update()
        {
            elapsedTime += Time.deltaTime;
        }

        public override void CheckCondition(bool isGameCleared)
        {
            if (!isGameCleared)
            {
                return;
            }

            // Elapsed time is cut to whole seconds: with time 60, 60.9 s counts as 60 and passes,
            // while 61.2 s counts as 61 and fails.
            if (time >= (int)elapsedTime)
            {
                IsAccomplished = true;
            }
        }
    }
}
