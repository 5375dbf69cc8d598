/*
 * Gathers every master table the client uses into one object with public fields, so XmlSerializer
 * in SaveDataManager can write the whole set to disk and read it back in one call. Every field is
 * a list of row objects except the maintenance entry, which is a single object. Init replaces each
 * field with a new empty instance, giving a usable empty set when no saved copy exists. It swaps
 * in new instances rather than clearing the old ones, so code that kept an earlier list keeps its
 * old contents.
 */
using System.Collections.Generic;

/// <summary>
/// マスターデータ
/// </summary>
namespace Common
{
  /// <summary>
  /// Public fields and the implicit parameterless constructor are what XmlSerializer needs to write
  /// and read this class; every field starts null until Init or deserialization fills it.
  /// </summary>
  public class MasterData
  {
    //! ガチャ
    public List<MasterGachaHash> MasterGachaList;
    //! ガチャ入手対象マスター
    public List<MasterGachaLineupHash> MasterGachaLineupList;
    //! お知らせ
    public List<MasterNewsHash> MasterNewsList;
    //! バナー
    public List<MasterBannerHash> MasterBannerList;
    //! ショップ
    public List<MasterShopHash> MasterShopList;
    //! パーツ
    public List<MasterPartsHash> MasterPartsList;
    //! アイテム
    public List<MasterItemHash> MasterItemList;
    //! 武器パラメータ
    public List<MasterWeaponParamHash> MasterWeaponParamList;
    //! パーツレベル
    public List<MasterPartsLvHash> MasterPartsLvList;
    //! レベル曲線
    public List<MasterLvCurveHash> MasterLvCurveList;
    //! ランク
    public List<MasterRankHash> MasterRankList;
    //! キャラクター
    public List<MasterCharaHash> MasterCharaList;
    //! 必殺技
    public List<MasterDeathBlowHash> MasterDeathBlowList;
    //! ミッション　※内部クラスの形式
    public List<MasterMissionHash> MasterMissionList;
    //! サブミッション
    public List<MasterSubMissionHash> MasterSubMissionList;
    //! プレゼント
    public List<MasterGiftHash> MasterGiftList;
    //! ログボ
    public List<MasterLoginBonusHash> MasterLoginBonusList;
    //! メンテナンス
    public MasterMaintenanceHash MasterMaintenance;
    //! ステージリリース
    public List<MasterStageReleaseHash> MasterStageRelease;
    //! デイリーミッション
    public List<MasterDailyMissionHash> MasterDailyMission;
    //! パーツの素材の経験値
    public List<MasterCombineExpHash> MasterCombineExpList;
    //! パーツの素材の価格
    public List<MasterCombinePriceHash> MasterCombinePriceList;
    //! Ngワード
    public List<MasterNgWordHash> MasterNgWordList;
    //! サーバー定数
    public List<MasterConstantHash> MasterConstantList;
    //! 取引所
    public List<MasterBankHash> MasterBankList;

    /// <summary>
    /// SaveDataManager.LoadMasterData calls this when no saved file exists; afterwards every field
    /// is non-null and empty, so code iterating the lists sees zero rows instead of a null
    /// reference.
    /// </summary>
    public void Init()
    {
      MasterBannerList = new List<MasterBannerHash>();
      MasterCharaList = new List<MasterCharaHash>();
      MasterDeathBlowList = new List<MasterDeathBlowHash>();
      MasterGachaList = new List<MasterGachaHash>();
      MasterGachaLineupList = new List<MasterGachaLineupHash>();
      MasterGiftList = new List<MasterGiftHash>();
      MasterItemList = new List<MasterItemHash>();
      MasterLoginBonusList = new List<MasterLoginBonusHash>();
      MasterLvCurveList = new List<MasterLvCurveHash>();
      // The only member that is not a list; it gets a fresh default object, not null.
      MasterMaintenance = new MasterMaintenanceHash();
      MasterCombineExpList = new List<MasterCombineExpHash>();
      MasterCombinePriceList = new List<MasterCombinePriceHash>();
      MasterNgWordList = new List<MasterNgWordHash>();
      MasterConstantList = new List<MasterConstantHash>();
      MasterMissionList = new List<MasterMissionHash>();
      MasterNewsList = new List<MasterNewsHash>();
      MasterPartsList = new List<MasterPartsHash>();
      MasterPartsLvList = new List<MasterPartsLvHash>();
      MasterRankList = new List<MasterRankHash>();
      MasterGiftList = new List<MasterGiftHash>();
      MasterShopList = new List<MasterShopHash>();
      MasterSubMissionList = new List<MasterSubMissionHash>();
      MasterWeaponParamList = new List<MasterWeaponParamHash>();
      // These two fields lack the List suffix in their names but are lists like the others.
      MasterStageRelease = new List<MasterStageReleaseHash>();
      MasterDailyMission = new List<MasterDailyMissionHash>();
      MasterBankList = new List<MasterBankHash>();
    }
  }
}
