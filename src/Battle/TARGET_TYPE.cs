namespace Battle
{
    /// <summary>
    /// MasterAirFrameBase.TargetId: how AirFrameAIScript.TargetSelect picks a target (0 picks none).
    /// </summary>
    public enum TARGET_TYPE
    {
        NONE,
        Player,
        SELF,
        AU,
        Enemy,
        NEAR,
    }
}
