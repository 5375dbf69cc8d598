/*
 * Base for enemy AI components. Subclasses add states to aiStateMachine after base.Start. Once the
 * game has started, each frame's Update steps the state machine, then runs the current attack
 * master if one is set.
 */
using Common;
using UnityEngine;

namespace Battle
{
    public class EnemyAIBase : Pauser
    {
        protected EnemyScript owner;
        private AttackMasterScript currentAttackMaster;
        /// <summary>
        /// Created along with the component, so it is ready for AddState calls in subclasses'
        /// Start.
        /// </summary>
        protected StateMachine<EnemyScript> aiStateMachine = new StateMachine<EnemyScript>();

        public AttackMasterScript CurrentAttackMaster
        {
            get { return currentAttackMaster; }
        }

        protected override void Start()
        {
            base.Start();
            owner = GetComponent<EnemyScript>();
            currentAttackMaster = null;
        }

        public virtual void Update()
        {
            if (!GameMainScript.IsStarted)
            {
                return;
            }
            aiStateMachine.Update();
            if (currentAttackMaster != null)
            {
                currentAttackMaster.Execute();
            }
        }

        protected void SetCurrentAttackMaster(AttackMasterScript script)
        {
            currentAttackMaster = script;
        }

        protected void RemoveCurrentAttackMaster()
        {
            currentAttackMaster = null;
        }
    }
}
