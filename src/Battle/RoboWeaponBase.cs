/*
 * Common base for the robot's main weapons. Init fills the stats from the user and master part
 * data and the weapon parameter master. Subclasses read those stats when building a projectile in
 * CreateBullet, and RobotScript reads Range, ShotPos and CoolTime.
 */
using UnityEngine;

namespace Battle
{
    public abstract class RoboWeaponBase : MonoBehaviour
    {
        public float Power { get; protected set; }
        public float Hp { get; protected set; }
        public float En { get; protected set; }
        public float Speed { get; protected set; }
        public float Roll { get; protected set; }
        public int NumLockOn { get; protected set; }
        public float CoolTime { get; protected set; }
        public Common.Element Element { get; protected set; }

        /// <summary>
        /// Range is EN times Speed: En 5 and Speed 20 give 100, the value RobotScript uses to scale
        /// the range icon and set up the lock-on marker.
        /// </summary>
        public float Range
        {
            get
            {
                return En * Speed;
            }
        }

        /// <summary>
        /// Each read searches the scene for the first object tagged ShotPos, so all weapons share
        /// one fire position; if no such object exists, obj is null and the next line throws.
        /// </summary>
        public Vector3 ShotPos
        {
            get
            {
                GameObject obj = GameObject.FindGameObjectWithTag("ShotPos");
                return obj.transform.position;
            }
        }

        /// <summary>
        /// Every stat except Power comes from GetPartsStatus, using the part's level with the
        /// master's level type and min/max; Power is that result times attackCoefficient. Lock-on
        /// count and cool time come from the weapon parameter master.
        /// </summary>
        public void Init(float attackCoefficient, Common.UserPartsHash user, Common.MasterPartsHash master, Common.Element element)
        {
            this.Power = attackCoefficient * Common.MasterAccessor.GetPartsStatus(master.attackLvType, master.minAttackFloat, master.maxAttackFloat, user.lv);
            this.Hp = Common.MasterAccessor.GetPartsStatus(master.hpLvType, master.minHpFloat, master.maxHpFloat, user.lv);
            this.En = Common.MasterAccessor.GetPartsStatus(master.enLvType, master.minEnFloat, master.maxEnFloat, user.lv);
            this.Speed = Common.MasterAccessor.GetPartsStatus(master.speedLvType, master.minSpeedFloat, master.maxSpeedFloat, user.lv);
            this.Roll = Common.MasterAccessor.GetPartsStatus(master.rollLvType, master.minRollFloat, master.maxRollFloat, user.lv);

            var param = Common.MasterAccessor.GetWeaponParamMaster(master.weaponId);
            this.NumLockOn = param.lockOnNum;
            this.CoolTime = param.coolTimeSec;
            this.Element = element;
        }

        /// <summary>
        /// Subclasses spawn one projectile aimed from shootPos toward target and return it.
        /// </summary>
        public abstract GameObject CreateBullet(Vector3 shootPos, Vector3 target);
    }
}
