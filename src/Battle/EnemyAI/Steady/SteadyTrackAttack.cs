/*
 * Keeps an enemy still until the player is within playerSearchRange, then chases the player at an
 * offset and runs the attack master. Leaving the range stops both the chase and the attack. Each
 * switch also adds or removes this enemy's AirBaseScript in the player's Targeted list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle.EnemyAI.Steady
{
    public class SteadyTrackAttack : EnemyAIBase
    {
        #region プロパティ

        public AttackMasterScript attack;
        public float playerSearchRange = 50;
        public Vector3 Offset = new Vector3(0f, 0, -3f);

        #endregion プロパティ

        private GameObject player;

        #region public

        protected override void Start()
        {
            base.Start();
            // Looks the player up by object name, unlike MobTrackAttack's tag lookup. The scene
            // needs an object named Player, because Update reads it every frame.
            player = GameObject.Find("Player");
            aiStateMachine.AddState("steady", new SteadyState(owner, aiStateMachine));
            // No attack master is set here, so attacks begin only when Update switches to
            // trackPlayer.
            aiStateMachine.AddState("trackPlayer", new TrackState(player, Offset, owner, aiStateMachine));
        }

        protected override void OnDestory()
        {
            base.OnDestory();
            player.GetComponent<AirBaseScript>().Targeted.Remove(GetComponent<AirBaseScript>());
        }

        public override void Update()
        {
            base.Update();
            // プレイヤーが離れていたら動かない
            float range = (player.transform.position - transform.position).magnitude;
            // With range 50, at 51 units the enemy returns to steady and its attack master is
            // cleared.
            if (range > playerSearchRange)
            {
                player.GetComponent<AirBaseScript>().Targeted.Remove(GetComponent<AirBaseScript>());
                if (aiStateMachine.CurrentStateLabel != "steady")
                {
                    aiStateMachine.ChangeState("steady");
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
        #endregion public

        [ContextMenu("Add Attack Master")]
        protected virtual void AddAttackMaster()
        {
            attack = gameObject.AddComponent<AttackMasterScript>();
        }
    }
}
