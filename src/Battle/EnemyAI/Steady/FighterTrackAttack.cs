/*
 * Drives an enemy that chases the player with TrackState and attacks from the start. It banks
 * RollObj by the state's Roll. Start adds its AirBaseScript to the player's Targeted list, and
 * OnDestory removes it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle.EnemyAI.Steady
{
    public class FighterTrackAttack : EnemyAIBase
    {
        #region プロパティ

        public AttackMasterScript attack;
        public GameObject RollObj;
        public Vector3 Offset = new Vector3(0f, 0, -3f);

        #endregion プロパティ

        private TrackState trackState;
        private GameObject player;

        #region public

        #region mono

        protected override void Start()
        {
            base.Start();
            player = PlayerScript.Instance.gameObject;
            // The offset is added to the player's world position, so the default (0, 0, -3) aims 3
            // units along world -z from the player.
            trackState = new TrackState(player, Offset, owner, aiStateMachine);
            aiStateMachine.AddState("trackPlayer", trackState);
            SetCurrentAttackMaster(attack);
            player.GetComponent<AirBaseScript>().Targeted.Add(GetComponent<AirBaseScript>());
        }

        protected override void OnDestory()
        {
            base.OnDestory();
            player.GetComponent<AirBaseScript>().Targeted.Remove(GetComponent<AirBaseScript>());
        }

        public override void Update()
        {
            base.Update();
            // Roll lies in -1..1, so the bank is at most 30 degrees; a Roll of 0.5 gives 15
            // degrees about local z.
            RollObj.transform.localEulerAngles = new Vector3(0, 0, trackState.Roll * 30);
        }
        #endregion mono

        [ContextMenu("Add Attack Master")]
        protected virtual void AddAttackMaster()
        {
            attack = gameObject.AddComponent<AttackMasterScript>();
        }

        #endregion public
    }
}
