/*
 * Weapon object built on AirFrameAIScript. It runs the AI update each frame and is destroyed when
 * its energy runs out or when it leaves the BattleShowArea trigger. On entering an enemy-tagged
 * collider it takes collision damage: at zero HP it stops and explodes to destruction, otherwise
 * it shows a small explosion.
 */
using UnityEngine;
using Common;

//当たり判定用

namespace Battle
{
    public class MainWeaponScript : AirFrameAIScript
    {
        protected override void Start()
        {
            base.Start();
            MasterMove.Init(0, 0, 0, 0, 1, 100, 0);
        }


        void Update()
        {
            AIUpdate();
            if (UseEnergy() <= 0.0f)
            {
                Destroy(gameObject);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "BattleShowArea")
            {

                Destroy(gameObject);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.tag != enemyTag)
                return;

            JudgeCollisionDamage(other.gameObject);
            if (NowHp <= 0)
            {
                // Multiplying by 0 gives the zero vector, stopping movement before the destroying
                // explosion.
                GetComponent<Rigidbody>().velocity = transform.up.normalized * 0;
                ExplosionDestroy();
            }
            else
                Explosion(0.25f);
        }

    }
}
