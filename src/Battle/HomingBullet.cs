/*
 * Bullet that steers toward a fixed point rather than a moving object. The target position is
 * captured once in Init, either passed in or read from the object HomingBulletParam names. Each
 * frame, its heading turns toward that point by at most MaxRoll degrees per second, and it then
 * moves forward at its current speed.
 */
using UnityEngine;

namespace Battle
{
    [System.Serializable]
    public class HomingBulletParam : BulletParamBase
    {
        
        public float speed;
        public float maxRoll;
        public AttackTarget target;
        public FireDirection fireDirection;

        public GameObject GetTargetObj()
        {
            switch(target)
            {
                case AttackTarget.Player:
                    // Requires PlayerScript.Instance; any other target value returns null.
                    return PlayerScript.Instance.gameObject;

            }
            return null;
        }
    }
    public class HomingBullet : BulletBase
    {
        Vector3 target;
        Vector3 direction;
        public void Init(Vector3 pos, Vector3 direction, float power, float life, Vector3 target, float speed, float maxRoll, bool isFriend, Common.Element element)
        {
            transform.position = pos;
            this.target = target;
            this.direction = direction;
            InitBaseParameter(1.0f, life, 0.0f, speed, maxRoll, power, isFriend, element);
        }

        public void Init(Vector3 pos, Vector3 direction, float power, float life,HomingBulletParam param, bool isFriend, Common.Element element)
        {
            transform.position = pos;
            target = param.GetTargetObj().transform.position;
            this.direction = direction;
            InitBaseParameter(1.0f, life, 0.0f, param.speed, param.maxRoll, power, isFriend, element);
        }

        protected override void Update()
        {
            base.Update();
            Vector3 toTarget = (target - transform.position).normalized;
            float angle = Vector3.Angle(direction, toTarget);
            float maxDelta = MaxRoll * Time.deltaTime;

            // Within one step of the target direction, the heading snaps to it exactly.
            if (angle < maxDelta)
            {
                direction = toTarget;
            }
            else
            {
                // With MaxRoll 90 and a 0.02 s frame, maxDelta is 1.8; with 30 degrees left, t is
                // 0.06, and Slerp turns 6% of the way, which is 1.8 degrees.
                float t = maxDelta / angle;
                direction = Vector3.Slerp(direction, toTarget, t).normalized;
            }

            transform.forward = direction;
            // Setting forward first makes the local-space move follow the new heading.
            transform.Translate(0, 0, NowSpeed * Time.deltaTime, Space.Self);
        }
    }
}
