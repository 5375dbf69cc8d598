/*
 * A state that spins a given object, which need not be the enemy itself, about a fixed axis at a
 * constant rate.
 */
using Common;
using UnityEngine;

namespace Battle
{
    public class RollState : StateBase<EnemyScript>
    {
        #region public

        public RollState(Vector3 axis, float speed, GameObject rollObj, EnemyScript owner, StateMachine<EnemyScript> stateMachne) : base(owner, stateMachne)
        {
            this.axis = axis;
            this.speed = speed;
            this.rollObj = rollObj;
        }

        public override void Execute()
        {
            // Rotate takes degrees in local space, so a speed of 4 turns rollObj 4 degrees per
            // second.
            rollObj.transform.Rotate(axis, speed * Time.deltaTime);
        }

        #endregion public

        #region private

        private Vector3 axis;
        private float speed;
        private GameObject rollObj;

        #endregion private
    }

}
