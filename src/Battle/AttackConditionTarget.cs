namespace Battle
{
    /// <summary>
    /// 攻撃駆動対象
    /// </summary>
    public enum AttackConditionTarget
    {
        /// <summary>
        /// Sole member: the player is the only condition target.
        /// </summary>
        Player,
    }
}
