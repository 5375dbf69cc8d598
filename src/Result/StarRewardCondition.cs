namespace Result
{
    /// <summary>
    /// スター報酬条件
    /// </summary>
    public enum StarRewardCondition
    {
        /// <summary> 獲得済み </summary>
        ACQUIRED,

        /// <summary> クリア </summary>
        CLEAR,

        /// <summary> なし </summary>
        NONE,
    }
}
