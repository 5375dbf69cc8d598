/*
 * Defines a state that adds no behaviour of its own. It also defines an AI component that
 * registers only that state and sets no attack master.
 */
using Common;
using UnityEngine;

namespace Battle
{
    public class SteadyState : StateBase<EnemyScript>
    {
        #region public

        public SteadyState(EnemyScript owner, StateMachine<EnemyScript> stateMachne) : base(owner, stateMachne)
        {
        }

        #endregion public
    }
}

namespace Battle.EnemyAI.Steady
{
    public class Steady : EnemyAIBase
    {
        #region public

        protected override void Start()
        {
            base.Start();
            aiStateMachine.AddState("steady", new SteadyState(owner, aiStateMachine));
        }

        #endregion public
    }
}
