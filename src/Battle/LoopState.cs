/*
 * A state that moves its enemy around a fixed center on a horizontal circle at NowSpeed, facing
 * along the path.
 */
using Common;
using UnityEngine;

namespace Battle
{
    public class LoopState : StateBase<EnemyScript>
    {
        #region public

        public LoopState(Vector3 loopCenter, bool clockWise, EnemyScript owner, StateMachine<EnemyScript> stateMachne) : base(owner, stateMachne)
        {
            this.clockWise = clockWise;
            this.loopCenter = loopCenter;
            radius = (owner.transform.position - loopCenter).magnitude;
        }

        public override void Execute()
        {
            Vector3 f = (owner.transform.position - loopCenter);
            f.y = 0f;
            // Snaps the enemy back onto the radius at the center's height each frame, so steps
            // along the tangent do not widen the circle.
            owner.transform.position = loopCenter + f.normalized * radius;
            // With the enemy at center + (r, 0, 0), v is (0, 0, 1); clockWise flips it to (0, 0,
            // -1).
            Vector3 v = Vector3.Cross(f, Vector3.up).normalized;
            if (clockWise)
            {
                v = -v;
            }
            owner.transform.position += v * owner.NowSpeed * Time.deltaTime;
            owner.transform.forward = v;
        }

        #endregion public

        #region private

        private Vector3 loopCenter;
        private float radius;
        private bool clockWise;

        #endregion private
    }

}
