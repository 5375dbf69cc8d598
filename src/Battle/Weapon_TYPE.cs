namespace Battle
{
    /// <summary>
    /// MasterAirFrameAttack.Weapon; only BEEM spawns a shot.
    /// </summary>
    public enum Weapon_TYPE
    {
        NONE,
        ELETRIC,
        BEEM,
        MYSAIRU,
        DORON,
    }
}
