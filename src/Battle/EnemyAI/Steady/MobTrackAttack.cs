/*
 * Lets an enemy wander until the player is within playerSearchRange, then chase and attack. Start
 * runs as a coroutine and registers two states: a wander state tracking a hidden MobMoveTarget and
 * a chase state tracking the player. It then keeps moving that target to random points. Each
 * frame, Update switches the state, the attack master and the player's Targeted entry together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle.EnemyAI.Steady
{
    public class MobTrackAttack : EnemyAIBase
    {
        #region プロパティ

        public AttackMasterScript attack;
        public float playerSearchRange = 50;
        public Vector3 MobRangeMin = new Vector3(-100f, 0f, -100f);
        public Vector3 MobRangeMax = new Vector3(100f, 0f, 100f);
        public Vector3 Offset = new Vector3(0f, 0, -3f);
        public float TargetUpdateTimeMin = 5f;
        public float TargetUpdateTimeMax = 10f;

        #endregion プロパティ

        private GameObject player;
        private GameObject target;

        #region public

        public IEnumerator Start()
        {
            base.Start();
            player = GameObject.FindGameObjectWithTag("Player");
            target = new GameObject("MobMoveTarget");
            aiStateMachine.AddState("mob", new TrackState(target, Vector3.zero, owner, aiStateMachine));
            aiStateMachine.AddState("trackPlayer", new TrackState(player, Offset, owner, aiStateMachine));

            while (true)
            {
                // Only x and z come from MobRangeMin and MobRangeMax; the height is always drawn
                // from -0.5 to 3.
                target.transform.position = new Vector3(Random.Range(MobRangeMin.x, MobRangeMax.x), Random.Range(-0.5f, 3), Random.Range(MobRangeMin.z, MobRangeMax.z));
                yield return new WaitForSeconds(Random.Range(TargetUpdateTimeMin, TargetUpdateTimeMax));
            }
        }

        protected override void OnDestory()
        {
            base.OnDestory();
            player.GetComponent<AirBaseScript>().Targeted.Remove(GetComponent<AirBaseScript>());
        }

        public override void Update()
        {
            base.Update();
            // With the default range of 50, an enemy 60 units away wanders without attacking, and
            // one 40 units away tracks and attacks.
            float range = (player.transform.position - transform.position).magnitude;
            if (range > playerSearchRange)
            {
                // This removal repeats every frame while out of range, but the matching Add runs
                // only on the switch into trackPlayer.
                player.GetComponent<AirBaseScript>().Targeted.Remove(GetComponent<AirBaseScript>());
                if (aiStateMachine.CurrentStateLabel != "mob")
                {
                    aiStateMachine.ChangeState("mob");
                    RemoveCurrentAttackMaster();
                }
            }
            else
            {
                if (aiStateMachine.CurrentStateLabel != "trackPlayer")
                {
                    aiStateMachine.ChangeState("trackPlayer");
                    SetCurrentAttackMaster(attack);
                    player.GetComponent<AirBaseScript>().Targeted.Add(GetComponent<AirBaseScript>());
                }
            }
        }

        private void OnDestroy()
        {
            // The wander target is a separate scene object, so it is destroyed together with the
            // enemy, before OnDestory runs.
            Destroy(target);
            OnDestory();
        }

        [ContextMenu("Add Attack Master")]
        protected virtual void AddAttackMaster()
        {
            attack = gameObject.AddComponent<AttackMasterScript>();
        }

        #endregion public
    }
}
