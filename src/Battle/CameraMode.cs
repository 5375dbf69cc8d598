namespace Battle
{
    /// <summary>
    /// Camera states: following the game, stopped, or looking at the player.
    /// </summary>
    public enum CameraMode
    {
        /// <summary> ゲーム動作 </summary>
        GAME,

        /// <summary> ゲーム停止 </summary>
        STOP,

        /// <summary> プレイヤー見る </summary>
        LOOK_AT_PLAYER,
    }
}
