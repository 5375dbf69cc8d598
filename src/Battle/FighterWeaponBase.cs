/*
 * Abstract base for fighter weapons, holding stats that Init works out from a part's master record
 * and the user's level for that part. Each stat comes from GetPartsStatus with the stat's level
 * type, minimum, maximum and that level, and attack is also multiplied by the caller's
 * coefficient. Lock-on count and cool time come from the weapon master found by the part's weapon
 * id. Init must run before a subclass reads any of these values.
 */
using UnityEngine;

namespace Battle
{
    public abstract class FighterWeaponBase : Pauser
    {
        protected FighterWeaponBase()
        {
        }

        /// <summary>
        /// 攻撃力
        /// </summary>
        public float Power { get; protected set; }

        /// <summary>
        /// 体力
        /// </summary>
        public float Hp { get; protected set; }

        /// <summary>
        /// 燃料
        /// </summary>
        public float En { get; protected set; }

        /// <summary>
        /// スピード
        /// </summary>
        public float Speed { get; protected set; }

        /// <summary>
        /// ロール
        /// </summary>
        public float Roll { get; protected set; }

        /// <summary>
        /// ロックオン可能数
        /// </summary>
        public int NumLockOn { get; protected set; }

        /// <summary>
        /// Seconds between volleys, compared against elapsed time by the firing weapon.
        /// </summary>
        public float CoolTime { get; protected set; }

        /// <summary>
        /// 属性
        /// </summary>
        public Common.Element Element { get; protected set; }

        /// <summary>
        /// Derived rather than stored; En 2 and Speed 10 give a Range of 20.
        /// </summary>
        public float Range { get { return En * Speed; } }

        public void Init(float attackCoefficient, Common.UserPartsHash user, Common.MasterPartsHash master, Common.Element element)
        {
            Power = attackCoefficient * Common.MasterAccessor.GetPartsStatus(master.attackLvType, master.minAttackFloat, master.maxAttackFloat, user.lv);
            Hp = Common.MasterAccessor.GetPartsStatus(master.hpLvType, master.minHpFloat, master.maxHpFloat, user.lv);
            En = Common.MasterAccessor.GetPartsStatus(master.enLvType, master.minEnFloat, master.maxEnFloat, user.lv);
            Speed = Common.MasterAccessor.GetPartsStatus(master.speedLvType, master.minSpeedFloat, master.maxSpeedFloat, user.lv);
            Roll = Common.MasterAccessor.GetPartsStatus(master.rollLvType, master.minRollFloat, master.maxRollFloat, user.lv);
            Common.MasterWeaponParamHash weaponMaster = Common.MasterAccessor.GetWeaponParamMaster(master.weaponId);
            NumLockOn = weaponMaster.lockOnNum;
            CoolTime = weaponMaster.coolTimeSec;
            Element = element;
        }
    }
}
