/*
 * Configures and fires one attack pattern from inspector fields. Execute adds Time.deltaTime on
 * every call, so it expects one call per frame, and it fires once more than interval seconds have
 * passed and the attack condition holds. Fire copies bulletShape at this object's position and
 * rotation, attaches the bullet component that matches bulletType, and initialises it with that
 * type's parameter block and the owner's element. It then plays the fire sound. Bullets fly either
 * along this object's forward or toward the object named Player.
 */
using UnityEngine;

namespace Battle
{
    [System.Serializable]
    public class AttackMasterScript : MonoBehaviour
    {
        public float interval = 3.0f;
        public AttackCondition attackCondition;
        public float range = 50.0f;
        public AttackConditionTarget attackConditionTarget;
        public LinearBulletParam linearBulletParam = new LinearBulletParam();
        public HomingBulletParam homingBulletParam = new HomingBulletParam();
        public PoorShotBulletParam poorShotBulletParam = new PoorShotBulletParam();
        public BulletType bulletType;
        public float power;
        public int life;
        public GameObject bulletShape;
        public bool isFriend;

        float timeElapsed;
        AirBaseScript owner;
        public void Start()
        {
            // Fire reads the owner's Element for every bullet, so an AirBaseScript must be on this
            // object.
            owner = GetComponent<AirBaseScript>();
        }
        public void Execute()
        {
            timeElapsed += Time.deltaTime;
            // The timer keeps growing while the condition fails, so a shot that is already due
            // fires as soon as the condition holds. For example, with interval 3 and the target
            // entering range at 5 s, it fires at once. The timer resets only after a shot.
            if (timeElapsed > interval && isMatchedCondition())
            {
                Fire();
                timeElapsed = 0;
            }
        }

        public void Fire()
        {
            switch (bulletType)
            {
                case BulletType.Linear:
                    GameObject bullet = Instantiate(bulletShape, transform.position, transform.rotation);
                    LinearBullet linearBullet = bullet.AddComponent<LinearBullet>();
                    // Linear bullets get hp 1.0 here; the homing and poor-shot Init methods pass
                    // 1.0 themselves.
                    linearBullet.Init(transform.position, GetFireDirection(linearBulletParam.fireDirection), power, life, 1.0f, linearBulletParam, isFriend, owner.Element);
                    break;

                case BulletType.Homing:
                    bullet = Instantiate(bulletShape, transform.position, transform.rotation);
                    HomingBullet homingBullet = bullet.AddComponent<HomingBullet>();
                    homingBullet.Init(transform.position, GetFireDirection(homingBulletParam.fireDirection), power, life, homingBulletParam, isFriend, owner.Element);
                    break;

                case BulletType.PoorShot:
                    bullet = Instantiate(bulletShape, transform.position, transform.rotation);
                    PoorShotBullet poorShotBullet = bullet.AddComponent<PoorShotBullet>();
                    poorShotBullet.Init(transform.position, GetFireDirection(poorShotBulletParam.fireDirection), power, life, poorShotBulletParam, isFriend, owner.Element);
                    break;
            }
            // The sound plays on every Fire, even for a bulletType outside the three cases, where
            // nothing is spawned.
            Common.SoundManager.Instance.PlaySE(Common.SoundManager.SE_TYPE.FIRE);
        }

        private Vector3 GetFireDirection(FireDirection direction)
        {
            switch (direction)
            {
                case FireDirection.Front:
                    return transform.forward;
                case FireDirection.Player:
                    // This vector is not normalised; its length is the distance to Player.
                    return GetTarget(AttackConditionTarget.Player).transform.position - transform.position;
            }
            return transform.forward;
        }

        /// <summary>
        /// Constant always fires. InRange fires when the target is strictly closer than range, and
        /// any other condition never fires.
        /// </summary>
        private bool isMatchedCondition()
        {
            if (attackCondition == AttackCondition.Constant)
            {
                return true;
            }
            else if (attackCondition == AttackCondition.InRange)
            {
                GameObject target = GetTarget(attackConditionTarget);
                float distance = (target.transform.position - transform.position).magnitude;
                if (distance < range)
                {
                    return true;
                }
            }
            return false;
        }

        private GameObject GetTarget(AttackConditionTarget target)
        {
            switch (target)
            {
                case AttackConditionTarget.Player:
                    // Looked up by name on each call. Returns null when no object is named Player,
                    // and returns null for any other target.
                    return GameObject.Find("Player");
            }
            return null;
        }
    }
}
