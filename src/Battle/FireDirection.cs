namespace Battle
{
    /// <summary>
    /// 弾の発射方向.
    /// </summary>
    public enum FireDirection
    {
        /// <summary> 正面 </summary>
        Front,

        /// <summary> プレイヤー方向 </summary>
        Player,
    }
}
