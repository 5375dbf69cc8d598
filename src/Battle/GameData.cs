using System.Collections.Generic;

namespace Battle
{
    /// <summary>
    /// ゲーム共通データクラス
    /// </summary>
    public static class GameData
    {
        public static GameResult GameResult;
        public static GameOverReason GameOverReason;
        /// <summary>
        /// This stays set across scenes until the code that uses it resets it.
        /// </summary>
        public static bool IsContinued = false;

        /// <summary>
        /// 経過時間
        /// </summary>
        public static float ElapsedTime = 0.0f;

        /// <summary>
        /// 撃墜数
        /// </summary>
        public static int KillCnt = 0;

        public static int StageNo = 1;

        public static List<int> ClearStarIds = new List<int>();

        /// <summary>
        /// スコア
        /// </summary>
        public static int Score = 0;

        /// <summary>
        /// 自分自身への修理を行った回数。ResultTweenTextManagerから
        /// </summary>
        public static int RepaireCount = 0;

        /// <summary>
        /// プレイヤー情報
        /// </summary>
        public static PlayerData PD = new PlayerData();

        /// <summary>
        /// チュートリアル終了ごの流れが別なので
        /// </summary>
        public static bool IsTutorial = false;
    }
}
