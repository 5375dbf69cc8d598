/*
 * Common lifecycle for pooled bullets. Awake ensures an ObjectPoolItem exists and reactivates the
 * object when the pool raises Active. Update spends energy each frame and returns the bullet once
 * energy reaches zero, and leaving the BattleShowArea trigger also returns it. Every return pairs
 * ReturnToPoolItem with SetActive(false).
 */
using UnityEngine;
using Common;

namespace Battle
{
    [System.Serializable]
    public class BulletParamBase
    {

    }

    public abstract class BulletBase : AirBaseScript
    {
        ObjectPoolItem poolItem;

        protected BulletBase()
        {

        }
        private void Awake()
        {
            poolItem = GetComponent<ObjectPoolItem>();
            if (poolItem == null)
            {
                poolItem = gameObject.AddComponent<ObjectPoolItem>();
            }

            poolItem.Active.AddListener(Active);
        }

        private void Active()
        {
            gameObject.SetActive(true);
        }

        protected override void Start()
        {
            base.Start();
            this.IsBullet = true;
        }

        protected virtual void Update()
        {
            UseEnergy();
            if (NowEnergy <= 0)
            {
                poolItem.ReturnToPoolItem();
                gameObject.SetActive(false);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "BattleShowArea")
            {
                poolItem.ReturnToPoolItem();
                gameObject.SetActive(false);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "BattleShowArea")
            {
                return;
            }

            var otherCharacter = other.GetComponentInParent<AirBaseScript>();
            // When both sides are bullets they do not interact, so shots pass through each other.
            if (IsBullet && otherCharacter.IsBullet)
            {
                return;
            }

            var enemy = other.GetComponentInParent<EnemyScript>();
            // This obstacle check must come before the tag filter, because obstacles carry this
            // bullet's party tag, which the enemy-tag test below rejects.
            if (enemy != null && enemy.tag == this.partyTag && enemy.IsObstacle)
            {
                Explosion(1.0f);
                poolItem.ReturnToPoolItem();
                gameObject.SetActive(false);
                return;
            }

            if (otherCharacter.tag != this.enemyTag)
            {
                return;
            }
            // The explosion is smaller than in the obstacle case. Damage is judged against the hit
            // character, and the bullet is returned only if its own hp is then zero or less.
            Explosion(0.25f);
            JudgeCollisionDamage(otherCharacter.gameObject);
            if (NowHp <= 0)
            {
                poolItem.ReturnToPoolItem();
                gameObject.SetActive(false);
            }
        }
    }
}
