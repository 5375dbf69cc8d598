/*
 * Bullet that flies straight. Both Init overloads set its position, face it along the given
 * direction and set its stats; one reads the speed from a LinearBulletParam and the other takes it
 * directly. Update runs the base energy check and then moves the bullet forward at its current
 * speed.
 */
using UnityEngine;
using Common;

namespace Battle
{
    [System.Serializable]
    public class LinearBulletParam : BulletParamBase
    {
        public FireDirection fireDirection;
        public float speed;
    }
    public class LinearBullet : BulletBase
    {
        public LinearBullet()
        {
            
        }

        public void Init(Vector3 pos, Vector3 direction, float power, float life, float hp, LinearBulletParam param, bool isFriend, Element element)
        {
            transform.position = pos;
            transform.forward = direction;
            // Max roll is 0 because this bullet never turns.
            InitBaseParameter(hp, life, 0.0f, param.speed, 0.0f, power, isFriend, element);
        }

        public void Init(Vector3 pos, Vector3 direction, float power, float life,float hp, float speed, bool isFriend, Element element)
        {
            transform.position = pos;
            transform.forward = direction;
            InitBaseParameter(hp, life, 0.0f, speed, 0.0f, power, isFriend, element);
        }

        protected override void Update()
        {
            base.Update();
            transform.Translate(0, 0, NowSpeed * Time.deltaTime);
        }
    }
}
