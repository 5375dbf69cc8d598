/*
 * Grants its star at game clear when the player's current HP is at least hp percent of max HP;
 * calls passing false return without checking.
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
    public class PlayerHPCondition : StarConditionBase
    {
        private float hp;
       
        public new void Init(int starID, float hp)
        {
            base.Init(starID);
            this.hp = hp;
        }

        public override void CheckCondition(bool isGameCleared)
        {
            if (!isGameCleared)
            {
                return;
            }

            // hp is a percentage: MaxHp 200 with hp 50 needs NowHp of at least 100, and hp 100
            // needs full HP.
            if (PlayerScript.Instance.NowHp >= PlayerScript.Instance.MaxHp * (hp/100))
            {
                IsAccomplished = true;
            }
        }
    }
}
