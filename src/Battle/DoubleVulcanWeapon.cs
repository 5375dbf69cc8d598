/*
 * Fires two pooled bullets each time the cool-down passes, one from each side of the player's air
 * frame, and stops firing once the game is over. Update adds frame time to vulcanCnt; once that
 * exceeds CoolTime, each offset gets a bullet placed and rotated with the air frame, with the
 * player's current speed added to the bullet speed. One fire sound plays per volley and the
 * counter restarts.
 */
using UnityEngine;

namespace Battle
{
    public class DoubleVulcanWeapon : FighterWeaponBase
    {
        float vulcanCnt;
        PlayerScript player;

        /// <summary>
        /// Local offsets, converted by the air frame's TransformVector so they rotate and scale
        /// with it.
        /// </summary>
        readonly Vector3[] VULCAN_OFFSETS = new Vector3[]
        {
            new Vector3(-0.12f, -0.2f, 0.4f),
            new Vector3(0.12f, -0.2f, 0.4f)
        };

        public DoubleVulcanWeapon()
        {
        }

        protected override void Start()
        {
            base.Start();

            player = GetComponent<PlayerScript>();
        }

        void Update()
        {
            if (player.IsGameOver)
                return;

            if (CoolTime < vulcanCnt)
            {
                foreach (var offset in VULCAN_OFFSETS)
                {
                    var vulcan = ObjectPool.Instance.GetInstance(player.ValcanShot);
                    vulcan.transform.position = player.AirFrame.transform.position + player.AirFrame.transform.TransformVector(offset);
                    vulcan.transform.rotation = player.AirFrame.transform.rotation;

                    var shotScript = vulcan.GetComponent<LinearBullet>();
                    shotScript.ExplosionPath = "Prefabs/Battle/Effects/VulcanExplosion";
                    shotScript.InitBaseParameter(Hp, En, 0, Speed + player.NowSpeed, Roll, Power, true, player.Element);
                }

                Common.SoundManager.Instance.PlaySE(Common.SoundManager.SE_TYPE.FIRE);
                vulcanCnt = 0.0f;
            }
            vulcanCnt += Time.deltaTime;
        }
    }
}
