/*
 * A shot built on AirBaseScript. Each frame it calls UseEnergy and destroys itself when the result
 * is zero or less. Otherwise, while it has HP, it moves forward along its own z axis at NowSpeed.
 * On touching a collider tagged enemyTag, it spawns a 0.25 explosion, applies collision damage,
 * and destroys itself if its HP has run out.
 */
using Common;
using UnityEngine;

namespace Battle
{
    public class ValcanShotScript : AirBaseScript
    {
        // Update is called once per frame
        void Update()
        {
            if (UseEnergy() <= 0.0f)
            {
                Destroy(this.gameObject);
            }
            else if (0 < NowHp)
            {
                // Space.Self moves it along its own facing, and scaling by deltaTime makes the
                // distance independent of frame rate.
                this.transform.Translate(0, 0, NowSpeed * Time.deltaTime, Space.Self);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // Colliders with any other tag are ignored.
            if (other.tag != enemyTag)
            {
                return;
            }

            Explosion(0.25f);
            JudgeCollisionDamage(other.gameObject);

            if (NowHp <= 0)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
