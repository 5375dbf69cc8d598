/*
 * A state that steers its enemy toward the target's position plus offset on the horizontal plane,
 * turning at most MaxRoll degrees per second. It also moves vertically toward the target's height
 * at Speed and forward at NowSpeed. Other code can read Roll, a signed -1..1 bank amount based on
 * the heading error, to tilt a model.
 */
using Common;
using UnityEngine;

namespace Battle
{
    public class TrackState : StateBase<EnemyScript>
    {
        #region public

        public TrackState(GameObject target, Vector3 offset, EnemyScript owner, StateMachine<EnemyScript> stateMachne) : base(owner, stateMachne)
        {
            this.target = target;
            this.offset = offset;
        }

        /// <summary>
        /// ローリング
        /// </summary>
        public float Roll
        {
            get;
            private set;
        }

        /// <summary>
        /// ターゲットに向かう
        /// </summary>
        public override void Execute()
        {
            Vector3 t = (target.transform.position + offset - owner.transform.position).normalized;
            t.y = 0;

            //ローリング量
            Vector3 from = owner.transform.TransformDirection(Vector3.forward);
            from.y = 0;
            float dLRot = Vector3.Angle(from, t);//角度差
            // Roll is the heading error divided by MaxRoll, capped at 1 and signed by turn side.
            // With MaxRoll 60, a 30 degree error gives 0.5 when the cross product's y is negative,
            // and -0.5 otherwise.
            if (Vector3.Cross(owner.transform.forward, t).y < 0)
                Roll = dLRot > owner.MaxRoll ? 1 : dLRot / owner.MaxRoll;
            else
                Roll = dLRot > owner.MaxRoll ? -1 : -dLRot / owner.MaxRoll;

            // 回転の補間
            float m = owner.MaxRoll * Time.deltaTime;
            Quaternion nRot = Quaternion.LookRotation(t);
            // MaxRoll also sets the turn rate. With MaxRoll 60 and a 0.02 s frame, m is 1.2, so a
            // 30 degree error is slerped 4% of the way; any error below m is closed at once.
            if (dLRot < m)
            {
                from = t;
            }
            else
            {
                float tRot = m / dLRot; // 回転量   
                from = Vector3.Slerp(from, t, tRot).normalized;
            }
            owner.transform.LookAt(from + owner.transform.position); // 回転    
            //モデルが前を向いているのでlookatしている

            //高さ補間
            float tDis = target.transform.position.y - owner.transform.position.y;
            float dt = owner.Speed * Time.deltaTime;
            // Height heads for the target's own y, without the offset, and snaps to it once within
            // one frame's step.
            if (Mathf.Abs(tDis) < dt)
            {
                Vector3 tPos = owner.transform.position;
                tPos.y = target.transform.position.y;
                owner.transform.position = tPos;
            }
            else
            {
                Vector3 nPos = owner.transform.position;
                if (tDis < 0)
                    nPos.y -= dt;
                else
                    nPos.y += dt;
                owner.transform.position = nPos;
            }

            owner.transform.Translate(0, 0, owner.NowSpeed * Time.deltaTime);
        }

        #endregion public

        #region private

        private GameObject target;
        private Vector3 offset = new Vector3(0f, 0f, -3f);

        #endregion private
    }

}
