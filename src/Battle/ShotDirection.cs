namespace Battle
{
    /// <summary>
    /// 発射方向
    /// 
    /// 左手系なのに注意
    /// </summary>
    enum ShotDirection
    {
        /// <summary>
        /// 前
        /// </summary>
        FRONT = 0,
        /// <summary>
        /// 後
        /// </summary>
        BACK,
        /// <summary>
        /// 左
        /// </summary>
        LEFT,
        /// <summary>
        /// 右
        /// </summary>
        RIGHT
    }
}
