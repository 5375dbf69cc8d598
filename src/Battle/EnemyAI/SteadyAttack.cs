/*
 * Keeps an enemy in the steady state and runs its attack master from the start.
 */
using UnityEngine;

namespace Battle.EnemyAI
{
    public class SteadyAttack : EnemyAIBase
    {
        #region プロパティ

        public AttackMasterScript attack;

        #endregion プロパティ

        #region public

        protected override void Start()
        {
            base.Start();
            aiStateMachine.AddState("steady", new SteadyState(owner, aiStateMachine));
            SetCurrentAttackMaster(attack);
        }

        #endregion public

        /// <summary>
        /// Appears in the inspector's context menu; it adds an AttackMasterScript and assigns it to
        /// attack.
        /// </summary>
        [ContextMenu("Add Attack Master")]
        protected virtual void AddAttackMaster()
        {
            attack = gameObject.AddComponent<AttackMasterScript>();
        }
    }
}
