namespace DailyMission
{
    /// <summary>
    /// Names of the SoundManager.SE indexes used by the daily mission list.
    /// </summary>
    public static class SoundConfig
    {
        public enum SEPath
        {
            TAP = 0,
            BUZZER = 1,
            ITEMGET = 6
        }
    }
}
