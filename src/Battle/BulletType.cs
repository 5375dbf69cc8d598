namespace Battle
{
    /// <summary>
    /// 弾の種別.
    /// </summary>
    public enum BulletType
    {
        /// <summary> 直線型 </summary>
        Linear,

        /// <summary> 追尾型 </summary>
        Homing,

        /// <summary> 空撃ち </summary>
        PoorShot,
    }
}
