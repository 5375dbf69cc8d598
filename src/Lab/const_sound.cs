namespace Lab
{
    /// <summary>
    /// Names of the SoundManager.SE indexes used by the tutorial gacha.
    /// </summary>
    public static class const_se
    {
        public const int SE_ENTER = 0;
    }

    /// <summary>
    /// Names of the SoundManager.BGM indexes used by the tutorial gacha.
    /// </summary>
    public static class const_bgm
    {
        public const int BGM_LAB = 6;
    }
}
