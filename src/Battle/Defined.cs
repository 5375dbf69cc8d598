namespace Battle
{
    /// <summary>
    /// Shared battle constants and enums.
    /// </summary>
    public static class Defined
    {
        /// <summary>
        /// ドラッグ判定とする移動量[Screen座標]
        /// </summary>
        public const float DRAG_RANGE = 0.5f;
        public enum E_AIR_FRAME_TRANSFORM
        {
            FIGHTER,
            ROBOT,
        }

        /// <summary>
        /// Degrees; the default pose is turned 180 around Y only.
        /// </summary>
        public const float AIR_FRAME_DEFAULT_ROTATION_X = 0f;
        public const float AIR_FRAME_DEFAULT_ROTATION_Y = 180f;
        public const float AIR_FRAME_DEFAULT_ROTATION_Z = 0f;

        /// <summary>
        /// スターの分母
        /// </summary>
        public const int STAR_COUNT = 3;

        /// <summary>
        /// バトルステップのインターバル秒
        /// </summary>
        public const float BATTLE_INTERVAL_SEC = 3.0f;

        /// <summary>
        /// プレイヤのTAG名
        /// </summary>
        public const string TAG_PLAYER = "Player";

        /// <summary>
        /// 敵のTAG名
        /// </summary>
        public const string TAG_ENEMY = "BattleEnemy";

        /// <summary>
        /// ステージエリアのTAG名
        /// </summary>
        public const string TAG_SHOWAREA = "BattleShowArea";

        /// <summary>
        /// 通常武器のENの消費量
        /// </summary>
        public const float ENERGY_DOWN_NORMAL = 0.5f;

        /// <summary>
        /// ブースト時のENの消費量
        /// </summary>
        public const float ENERGY_DOWN_BOOSTER = 1.0f;

        /// <summary>
        /// ダメージのランダム倍率(min)
        /// </summary>
        public const float DAMAGE_RAMDOM_MIN = 0.8f;

        /// <summary>
        /// ダメージのランダム倍率(max)
        /// </summary>
        public const float DAMAGE_RAMDOM_MAX = 1.2f;

        /// <summary>
        /// 修理に必要なレアメタル数
        /// </summary>
        public const int REPARE_RARE_METAL = 30;

        public enum E_MAIN_WEAPON_TYPE
        {
            NONE,
            MISSILE,
            HOMING_MISSILE,
            LASER,
            TWIN_LASER,
            BLADE,
            BARRIER,
            /// <summary>
            /// Count of the members above (7); keep it last so it stays the count.
            /// </summary>
            LENGTH
        }

        public enum DEATH_BLOW_TYPE
        {
            BIT,
            MISSILE,
            EXPLOSION,
            BARRIER,
            HEEL,

            /// <summary>
            /// Count of blow types (5); must stay last.
            /// </summary>
            LENGTH
        }

        public enum E_CHARA_MSG_ID
        {
            START = 0,
            DAMAGE_1 = 1,
            DAMAGE_2 = 2,
            DAMAGE_3 = 3,
            ENERGY_1 = 4,
            ENERGY_2 = 5,
            ENERGY_3 = 6,
            TARGET_IN = 7,
            ENEMY_IN = 8,
            TUTORIAL1 = 9,
            TUTORIAL2 = 10,
            MISSION_COMPLETE = 11,

            /// <summary>
            /// Must equal the message count; the explicit values are indices 0 to 11.
            /// </summary>
            LENGTH = 12
        }

        public enum E_SIDE_ID
        {
            PARTNER = 0,
            ENEMY
        }

        public enum E_CLEAR_ID
        {
            /// <summary>
            /// Sits below CLEAR; each STAR value equals its star count.
            /// </summary>
            NOTHING = -1,
            /// <summary>
            /// An enemy with no clear or star flag, as the target searches compare it.
            /// </summary>
            NONE = NOTHING,
            CLEAR = 0,
            /// <summary>
            /// The clear target; EnemyScript gives it the boss icon and the clear target icon.
            /// </summary>
            BOSS = CLEAR,
            STAR_1 = 1,
            STAR_2 = 2,
            STAR_3 = 3,

            /// <summary>
            /// Counts CLEAR through STAR_3 and excludes NOTHING.
            /// </summary>
            LENGTH = 4
        }

        /// <summary>
        /// The meaning of the paired value differs per condition, as listed on each member.
        /// </summary>
        public enum E_CLEAR_CONDITION_ID
        {
            /// <summary>
            /// 条件名［撃破数以上］に対応するクリア条件
            /// <para>Value［撃破数］</para>
            /// </summary>
            TARGET = 0,
            /// <summary>
            /// 条件名［刈り取る］に対応するクリア条件
            /// <para>Value［残存敵数］</para>
            /// </summary>
            KILLS = 1,
            /// <summary>
            /// 条件名［生き残る］に対応するクリア条件
            /// <para>Value［生存時間（秒）］</para>
            /// </summary>
            SURVIVAL_TIME = 2,
            /// <summary>
            /// 条件名［HP or ENをMAXの状態で終わる］に対応するクリア条件
            /// <para>Value［残量（パーセント）］</para>
            /// </summary>
            HP_LEVEL = 3,
            /// <summary>
            /// 条件名［パーツを入手する］に対応するクリア条件
            /// <para>Value［パーツID］</para>
            /// </summary>
            PARTS = 4,
        }
    }
}
