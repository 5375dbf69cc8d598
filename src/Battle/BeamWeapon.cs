/*
 * Fires the player's beam shots. Start loads the beam prefab, so CreateBullet depends on Start
 * having run. Each shot plays a sound effect, spawns a copy and sets up its LinearBullet with this
 * weapon's stats, tagged to hit objects tagged BattleEnemy.
 */
using UnityEngine;

namespace Battle
{
    public class BeamWeapon : RoboWeaponBase
    {
        GameObject missileObj; // ビーム（プレイヤー側）

        // Start is called before the first frame update
        void Start()
        {
            missileObj = ResourceManager.Instance.GetGameObject("Prefabs/Battle/Beam");
            missileObj.tag = "Player";
        }

        public override GameObject CreateBullet(Vector3 shootPos, Vector3 target)
        {
            return CreateBeamBullet(shootPos, target);
        }

        private GameObject CreateBeamBullet(Vector3 shootPos, Vector3 target)
        {
            Common.SoundManager.Instance.PlaySE(14);

            GameObject missile = Instantiate(this.missileObj, transform.position, transform.rotation);
            missile.tag = "Player";

            var _missileScript = missile.GetComponent<LinearBullet>();

            // The aim is the raw difference, not normalized: shootPos (0,1,0) and target (0,1,10)
            // give (0,0,10).
            _missileScript.Init(shootPos, target - shootPos, this.Power, this.En, this.Hp, this.Speed, true, Element);
            _missileScript.enemyTag = "BattleEnemy";
            _missileScript.partyTag = "Player";
            return missile;
        }
    }
}
