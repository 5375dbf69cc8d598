namespace Battle
{
    /// <summary>
    /// ゲームオーバー理由
    /// </summary>
    public enum GameOverReason
    {
        /// <summary> HP0 </summary>
        HP,

        /// <summary> EN0 </summary>
        EN,

        /// <summary> 味方の援護地点2を超えて前進 </summary>
        OUT_OF_RANGE,
    }
}
