/*
 * Makes an enemy fly straight ahead through LinearMoveState, with no attack master.
 */
using UnityEngine;

namespace Battle
{
    public class LinearMove : EnemyAIBase
    {
        #region public

        protected override void Start()
        {
            base.Start();
            aiStateMachine.AddState("move", new LinearMoveState(owner, aiStateMachine));
        }

        #endregion public
    }
}
