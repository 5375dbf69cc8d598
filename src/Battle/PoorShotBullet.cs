/*
 * Inaccurate shot. Init stores the aim and a spread angle, and Start picks a random direction
 * within degree degrees of that aim before the bullet flies straight. Because the spread is
 * applied in Start, Init has to run before the bullet's first frame.
 */
using UnityEngine;

namespace Battle
{
    [System.Serializable]
    public class PoorShotBulletParam : BulletParamBase
    {
        public float speed;
        public float degree;
        public FireDirection fireDirection;
    }

    //series01 用下手くそな攻撃。
    public class PoorShotBullet : BulletBase
    {
        Vector3 direction;
        float degree;
        public void Init(Vector3 pos, Vector3 direction, float power, int life, PoorShotBulletParam param, bool isFriend, Common.Element element)
        {
            transform.position = pos;
            this.direction = direction;
            NowSpeed = param.speed;
            degree = param.degree;
            InitBaseParameter(1.0f, life, 0.0f, param.speed, 1.0f, power, isFriend, element);
        }
        protected override void Start()
        {
            base.Start();
            Vector3 newDirection = new Vector3(direction.x, direction.y, direction.z);

            // 正面を中心に最大degree度のベクトルを作る
            float rad = Random.Range(0.0f, degree);
            // 正面の反対方向にベクトルを回す
            newDirection = Quaternion.AngleAxis(rad, Vector3.Cross(direction, Vector3.up)) * newDirection;
            // 軸を正面にして全方向を向く
            float rad2 = Random.Range(0.0f, 360.0f);
            // Tilting by 0 to degree and then spinning 0 to 360 around the aim covers the whole
            // cone: degree 10 gives up to 10 degrees off aim in any direction.
            newDirection = Quaternion.AngleAxis(rad2, direction) * newDirection;

            transform.rotation = Quaternion.LookRotation(newDirection);
            // The new heading is stored, and Update moves along the transform's forward.
            direction = newDirection;
        }

        protected override void Update()
        {
            base.Update();
            transform.Translate(0, 0, NowSpeed * Time.deltaTime);
        }
    }
}
