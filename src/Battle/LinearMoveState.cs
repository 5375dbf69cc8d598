/*
 * A state that moves its enemy straight ahead each frame.
 */
using Common;
using UnityEngine;

namespace Battle
{
    public class LinearMoveState : StateBase<EnemyScript>
    {
        #region public

        public LinearMoveState(EnemyScript owner, StateMachine<EnemyScript> stateMachne) : base(owner, stateMachne)
        {
        }

        public override void Execute()
        {
            // Moves in local space at a fixed 1 unit per second, ignoring the enemy's speed
            // values.
            owner.transform.Translate(Vector3.forward * Time.deltaTime);
        }

        #endregion public
    }
}
