/*
 * Fires the player's homing missiles. Start loads the missile prefab that CreateBullet needs. Each
 * shot plays a sound effect, spawns a copy tagged Player and sets up its HomingBullet with this
 * weapon's stats, Roll and the target position.
 */
using UnityEngine;

namespace Battle
{
    public class HomingMissileWeapon : RoboWeaponBase
    {
        GameObject missileObj; // ミサイル（プレイヤー側）

        void Start()
        {
            missileObj = ResourceManager.Instance.GetGameObject("Prefabs/Battle/Bullet/HomingMissile");
        }

        public override GameObject CreateBullet(Vector3 shootPos, Vector3 target)
        {
            return CreateHomingBullet(shootPos, target);
        }

        private GameObject CreateHomingBullet(Vector3 shootPos, Vector3 target)
        {
            Common.SoundManager.Instance.PlaySE(13);

            GameObject missile = Instantiate(this.missileObj, transform.position, transform.rotation);
            missile.tag = "Player";

            var _missileScript = missile.GetComponent<HomingBullet>();

            // The missile leaves along this transform's forward, not toward target; target is
            // passed as the position read at fire time.
            _missileScript.Init(shootPos, transform.forward, this.Power, this.En, target, this.Speed, this.Roll, true, Element);
            _missileScript.enemyTag = "BattleEnemy";
            _missileScript.partyTag = "Player";
            return missile;
        }
    }
}
