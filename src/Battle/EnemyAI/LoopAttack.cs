/*
 * Makes an enemy circle Center in the horizontal plane through LoopState, running its attack
 * master from the start.
 */
using UnityEngine;

namespace Battle.EnemyAI
{
    public class LoopAttack : EnemyAIBase
    {
        #region プロパティ

        public AttackMasterScript attack;
        public GameObject Center;
        public bool ClockWise = true;

        #endregion プロパティ

        #region public

        protected override void Start()
        {
            base.Start();
            // Center's position is read only once here. LoopState fixes the radius from the
            // enemy's distance to Center at this moment.
            aiStateMachine.AddState("loop", new LoopState(Center.transform.position, ClockWise, owner, aiStateMachine));
            SetCurrentAttackMaster(attack);
        }

        #endregion public

        [ContextMenu("Add Attack Master")]
        protected virtual void AddAttackMaster()
        {
            attack = gameObject.AddComponent<AttackMasterScript>();
        }
    }
}
