/*
 * Holds everything the game writes to the device between sessions: the user, parts settings and
 * characters, screen selections, news and present state, hangar and formation sort choices, energy
 * recovery values, login bonus and daily mission progress.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// ユーザーのセーブデータ
    /// これを端末に保存する
    /// </summary>
    public struct UserSaveData
    {
        public UserHash User;   
        /// <summary>
        /// Because UserSaveData is a struct, copying it copies only these List references, so every
        /// copy reads and changes the same lists.
        /// </summary>
        public List<UserPartsSettingHash> UserPartsSettingAll;
        public List<UserCharaHash> UserCharaList;

        public string PrevScene;
        public int SelectAreaNo;
        public int SelectMissionNo;

        // お知らせのセーブ情報（新しくお知らせを取得したかどうかの判定で使用）
        public List<long> NewsReadIDList;
        // プレゼントボックスのセーブ情報（プレゼント受取済みのものを応答で受け取り、後ほど配布する用）
        public List<UserPresentHash> ReceivedPresentList;
        // 入手したパーツのIDリスト（新しく手に入れたパーツだと判定する用）※パーツ一覧ソートのために使用
        public List<int> AcquiredPartsList;
        // Hangar画面のソート情報
        public bool HangarSortHighFlag;
        public GeneralDefine.SORT_TYPE HangarSortType;
        public GeneralDefine.FILTER_TYPE HangarFilterType;
        // Formation画面のパーツソート情報
        public bool FormationSortHighFlag;
        public GeneralDefine.SORT_TYPE FormationSortType;
        /// <summary>
        /// Each sub formation slot is stored as the userId and coreId pair defined by
        /// OrganizationID below.
        /// </summary>
        public OrganizationID Sub1FormationId;
        public OrganizationID Sub2FormationId;

        // エネルギーセーブ情報
        public int MaxEn;
        public int EnRecoveryTime;
        // 日付の差分から回復処理するために使用する
        public string LastTime;
        // ログインボーナスのセーブ情報
        public bool LoginBonusCheck;
        // バージョンチェック
        public string DataVer;

        // サーバーへ送る用
        public string friendCode;

        // バトル画面用のレーダー選択のセーブ情報（どのロボを選択するか）
        public int BattleRadarIndex;

        // デイリーミッションのセーブ情報
        public long DailyMissionLastModifiedTime;
        public int DailyMissionBattleClearCount;
        public List<long> ClearedDailyMissionIds;

        //-----------------------------------------
        // 編成情報保持用
        public struct OrganizationID
        {
            public long userId;
            public long coreId;
        }
    }
}
