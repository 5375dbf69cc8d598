/*
 * Makes an enemy wander by tracking a hidden MobMoveTarget. Start runs as a coroutine and keeps
 * moving that target within a fixed area. No attack master is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    public class Mob : EnemyAIBase
    {
        #region プロパティ

        public Vector3 Offset = new Vector3(0f, 0, -3f);

        #endregion プロパティ

        #region private

        private GameObject target;

        #endregion private

        #region public

        public IEnumerator Start()
        {
            target = new GameObject("MobMoveTarget");
            base.Start();
            aiStateMachine.AddState("track", new TrackState(target, Offset, owner, aiStateMachine));
            while (true)
            {
                target.transform.position = new Vector3(Random.Range(-100f, 100f), Random.Range(-0.5f, 3f), Random.Range(-100f, 100f));
                // The integer overload of Random.Range excludes its maximum, so the wait is a
                // whole 8 to 15 seconds.
                yield return new WaitForSeconds(Random.Range(8, 16));
            }
        }

        private void OnDestroy()
        {
            Destroy(target);
            OnDestory();
        }

        #endregion public
    }
}
