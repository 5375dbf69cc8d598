using System;

namespace Common {
    public static class GeneralDefine {
        /// <summary>
        /// パーツ種(マスターDBPARTS.type)
        /// </summary>
        public enum PARTS_TYPE_ID:int {
            /// <summary>
            /// Values match PARTS.type in the master DB. CombatStatus casts them to int to compare.
            /// </summary>
            CORE_ID = 1,
            RIGHT_ARM_ID,
            LEFT_ARM_ID,
            ENGINE_ID,
            WING_ID,
            SUB_WEAPON_ID,
            MAIN_WEAPON_ID
        }

        /// <summary>
        /// お知らせ種
        /// </summary>
        public enum NEWS_TYPE_ID {
            UPDATE,
            EVENT,
            BUG,
            ALL,
            TYPE_MAX
        }
        public enum GIFT_TYPE_ID {
            NORMA_METAL = 1,
            RARE_METAL_CHARGE,
            PARTS,
            RARE_METAL_FREE,
            ITEM
        }

        /// <summary>
        /// The order must match FilterTypeString. ALL through MAIN_WEAPON are 0 to 7, and TYPE_MAX
        /// is the count.
        /// </summary>
        public enum FILTER_TYPE {
            ALL = 0,
            CORE,
            RIGHT_ARM,
            LEFT_ARM,
            ENGINE,
            WING,
            SUB_WEAPON,
            MAIN_WEAPON,
            TYPE_MAX
        }

        /// <summary>
        /// The order must match SortTypeString, which has 10 entries, one for each value before
        /// TYPE_MAX.
        /// </summary>
        public enum SORT_TYPE {
            RANK = 0,
            TOTAL_STATUS,
            LV,
            HP,
            EN,
            ATTACK,
            ARMOUR,
            ROLL,
            SPEED,
            RARITY,
            TYPE_MAX
        }

        /// <summary>
        /// Number of part types, currently 7. It is computed from the enum, so it follows any added
        /// value.
        /// </summary>
        public static int PARTS_TYPE_MAX = Enum.GetValues(typeof(PARTS_TYPE_ID)).Length;
        public static string[] FilterTypeString = { "全パーツ", "コア", "右腕", "左腕", "脚部", "ウィング", "サブ武器", "メイン武器" };
        public static string[] SortTypeString = { "Rank", "総合力", "Lv", "HP", "EN", "攻撃", "防御", "旋回", "速度", "★" };

        public const int BGM_MAX = 11;
        public const int SE_MAX = 18;
        public const int STAMINA_MAX = 10;
        public const int STAMINA_RECOVERY_TIME = 30;
        public const int RARITY_MAX = 5;
        public const float DISPLAY_SPEED_COEFFICIENT = 10.0f;
        public const float DISPLAY_ROLL_COEFFICIENT = 10.0f;

        public static int RANK_MAX = 4;
        /// <summary>
        /// Indexed by rank id, with index 0 meaning no rank.
        /// </summary>
        public static string[] RankString = { "なし", "D", "C", "B", "A", "S" };

    }
}
