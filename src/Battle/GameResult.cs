namespace Battle
{
    /// <summary>
    /// ゲームの結果.
    /// </summary>
    public enum GameResult
    {
        /// <summary> 成功 </summary>
        SUCCESS,

        /// <summary> 失敗 </summary>
        FAILURE,
    }
}
