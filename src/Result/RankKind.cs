namespace Result
{
    /// <summary>
    /// MasterPartsHash.rankId, in the order of GeneralDefine.RankString (0 is no rank).
    /// </summary>
    public enum RankKind
    {
        D = 1,
        C,
        B,
        A,
        S,
    }
}
