/*
 * Base class for air frames. It holds shared roll, angle and height limits, caches the
 * PlayerScript on the same object, and supplies virtual hooks with empty bodies for update, game
 * start, flick, tap, fire, transformation and collision events. Its target helpers get the active
 * enemies from EnemyManagerScript and sort them nearest first. FindClosestEnemy returns the first
 * of them, and FindTarget returns the first whose TargetFlg is NONE; both return null when none
 * qualifies.
 */
using System;
using UnityEngine;

namespace Battle
{
    public class AirFrameBase : Pauser
    {
        protected const float AIR_FRAME_MAX_ROLL = 45.0f;
        protected const float AIR_FRAME_MAX_ANGLE = 10.0f;
        protected const float VERTICAL_POS_LIMIT_TOP = 2.6f;
        protected const float VERTICAL_POS_LIMIT_BOTTOM = 0.0f;

        protected PlayerScript player;

        public bool CanTransform { get; protected set; }
        
        protected override void Start()
        {
            base.Start();
            // Null on objects without a PlayerScript. CanTransform starts false and can only be
            // set by this class or its subclasses.
            player = GetComponent<PlayerScript>();
            CanTransform = false;
        }

        public virtual void Update()
        {

        }

        public virtual void OnStartGame()
        {

        }

        #region ターゲット予定のオブジェクトを取得
        protected GameObject FindClosestEnemy()
        {
            GameObject closest = null;
            var enemy_list = GetClosestEnemies();
            foreach (var enemy in enemy_list)
            {
                closest = enemy;
                break;
            }     
            return closest;
            
        }

        protected GameObject FindTarget()
        {
            GameObject closest = null;
            var enemy_list = GetClosestEnemies();
            foreach (var enemy in enemy_list)
            {
                if(enemy.GetComponent<EnemyScript>().TargetFlg == Defined.E_CLEAR_ID.NONE)
                {
                    closest = enemy;
                    break;
                }
            }     
            return closest;
        }

        protected GameObject[] GetClosestEnemies()
        {
            var enemys = EnemyManagerScript.Instance.GetActiveEnemies();
            if (enemys != null && enemys.Length > 0)
            {
                // Sorts the returned array in place by squared distance, which gives the same
                // order as true distance without a square root: distances 3 and 4 compare as 9 and
                // 16.
                Array.Sort(enemys, (x, y) =>
                {
                    var diff = transform.position - x.transform.position;
                    var dist = diff.sqrMagnitude;
                    return dist.CompareTo((transform.position - y.transform.position).sqrMagnitude);
                });

                return enemys;
            }

            // Returns an empty array rather than null, so callers can loop without a null check.
            return new GameObject[0];
        }
        #endregion

        public virtual void Move(Vector2 input)
        {

        }

        public virtual void OnUpFlick()
        {

        }

        public virtual void OnDownFlick()
        {

        }

        public virtual void OnLeftFlick()
        {

        }

        public virtual void OnRightFlick()
        {

        }

        public virtual void OnFlick(Vector3 direction)
        {
        }

        public virtual void OnTap(Vector2 touchPos)
        {
        }

        public virtual void OnTransformed()
        {

        }

        public virtual void OnTransformRevert()
        {

        }

        public virtual void OnTriggerBattleAreaExit(Collider other)
        {

        }

        public virtual void OnCollisionEnter(Collision other)
        {

        }

        public virtual void OnClickFire()
        {

        }
    }
}
