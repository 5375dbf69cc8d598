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
        /// Bit flags of UserPartsHash.status (CheckPartsSell treats bits 1 and 2 as unsellable).
        /// </summary>
        public enum PARTS_STATUS {
            LOCK = 1,
            SORTIE = 2
        }
        public const int PARTSSTATUS_EQUIPMENT = (int)PARTS_STATUS.LOCK;
        public const int PARTSSTATUS_FIXATION = (int)PARTS_STATUS.SORTIE;

        public const int PARTS_TYPE_HEAD = (int)PARTS_TYPE_ID.CORE_ID;
        public const int PARTS_TYPE_WEAPON = (int)PARTS_TYPE_ID.MAIN_WEAPON_ID;
        /// <summary>
        /// MasterPartsHash.attri with no element (1 to 7 are Fire to Light, see CombatStatus).
        /// </summary>
        public const int COLOR_NON = 0;

        /// <summary>
        /// shop/buy shopId
        /// </summary>
        public enum BUY_ID {
            WARSHIP_LEVEL = 1
        }

        /// <summary>
        /// MasterGachaHash.num of the single draw
        /// </summary>
        public enum Gacha {
            Gacha_One = 1
        }

        /// <summary>
        /// MasterGachaHash.payType (1 rare metal, 3 metal, as LabManager reads them)
        /// </summary>
        public enum Pay {
            PayType_ChargeRareMetal = 1,
            PayType_Metal = 3
        }

        /// <summary>
        /// Column of a serif CSV row that holds the situation id; column 1 holds the lines.
        /// </summary>
        public enum Serif_Situation {
            Situation_Tap = 0
        }

        /// <summary>
        /// Parts of a tap line "line@face".
        /// </summary>
        public enum TapSerif_Type {
            Serif = 0,
            Face
        }

        /// <summary>
        /// MasterStageReleaseHash.condType
        /// </summary>
        public enum STAGE_RELEASE_COND_TYPE_ID {
            NONE = 0,
            CLEAR_MISSION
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

        /// <summary>
        /// Names of the SoundManager.SE indexes (an index is the SE file's number: 0 decision, 1
        /// cancel or refusal, 4 transform, 6 item get, 7 equipment change).
        /// </summary>
        public enum SE {
            TapBtnSE = 0,
            TapPartsIcon = 0,
            NoTapSE = 1,
            PartsSellSE = 6,
            PartsSetSE = 7
        }
        public enum SE_ID {
            TAP = 0,
            WRONG = 1,
            SWITCH = 7
        }
        public enum SE_Number {
            SE_ID_Decision = 0,
            SE_ID_Cancel = 1,
            SE_ID_Transform = 4
        }
        public static class SoundName {
            public const int SE_ACCEPT = 0;
            public const int SE_CANCEL = 1;
        }
        public const int SE_BTN_YES = 0;
        public const int SE_BTN_NO = 1;

        /// <summary>
        /// Names of the SoundManager.BGM indexes; the home and hangar screens play the menu BGM 2.
        /// </summary>
        public enum BGM_Number {
            Bgm_ID_TopPage = 2
        }
        public static class BGM_ID {
            public const int HANGAR = 2;
        }

    }
}
