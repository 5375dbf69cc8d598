namespace Battle
{
    /// <summary>
    /// 攻撃対象
    /// </summary>
    public enum AttackTarget
    {
        /// <summary>
        /// Sole member: the player is the only attack target.
        /// </summary>
        Player,
    }
}
