namespace Battle
{
    /// <summary>
    /// 攻撃駆動条件
    /// </summary>
    public enum AttackCondition
    {
        /// <summary> 射程内 </summary>
        InRange,
        /// <summary> 常時 </summary>
        Constant,
    }
}
