/*
 * Holds game state shared across scenes in static fields and moves two objects, the user save data
 * USD and MasterData, to and from files under Application.persistentDataPath. Each write
 * serializes the object to XML, encrypts the text with AesCryptography, and stores the IV and
 * ciphertext as length-prefixed UTF-8 byte blocks. Each read reverses these steps in the same
 * order or, when the file is absent, fills in defaults. The tutorial methods swap the main
 * formation and the owned parts list for a fixed set of seven parts. GetNowTime estimates server
 * time from ServerTime plus the seconds elapsed since StartupTime.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// ゲーム内外のデータ保存や読み込みを担当する
/// </summary>
namespace Common
{
  /// <summary>
  /// Static, so every field lives for the whole process and is shared by every scene.
  /// </summary>
  public static class SaveDataManager
  {
    //! ミッションから次の画面に入れる制御用フラグ
    public static int SelectedMissionId = -1;
    //! クリア報酬のの情報
    public static int ClearRewardId = -1;
    //! 星報酬のID情報
    public static int[] StarRewardIds;
    //! 全部取り報酬のの情報
    public static int CompleteRewardId = -1;
    //! サーバー時間
    public static int ServerTime = 0;
    //! スタートアップ時間
    public static int StartupTime = 0;
    //! ユーザーセーブデータ
    public static UserSaveData USD;
    //! 経験値
    public static int En = 0;
    public static GeneralDefine.PARTS_TYPE_ID HangarChoiceType;

    //! ゲーム情報
    public static UserGameHash UserGame = new UserGameHash();
    //! ログイン情報
    public static UserLoginHash UserLogin = new UserLoginHash();

    //! プレゼントリストデータ
    public static List<UserPresentHash> UserPresentList = new List<UserPresentHash>();

    //! ユーザーのパーツ一覧データ
    public static List<UserPartsHash> UserPartsList = new List<UserPartsHash>();
    //! ユーザのパーツセット
    public static UserPartsSettingHash UserPartsSettingMain = new UserPartsSettingHash();
    //! ミッションデータ
    public static List<UserMissionHash> UserMissionList = new List<UserMissionHash>();
    //! フレンドリストデータ
    public static List<UserFriendHash> UserFriendList = new List<UserFriendHash>();
    //! フレンド編成データ
    public static List<UserPartsSettingHash> FriendFormation = new List<UserPartsSettingHash>();
    //! サポート編成データ
    public static List<UserPartsSettingHash> SupportFormation = new List<UserPartsSettingHash>();
    //! コンティニュー
    public static UserStageContinueHash UserStageContinue = new UserStageContinueHash();
    //! コンティニュー回数
    public static UserContinueHash UserContinue = new UserContinueHash();

    public static UserPartsSettingHash SearchFriend = new UserPartsSettingHash();
    public static List<UserItemHash> UserItemList = new List<UserItemHash>();
    public static List<UserGachaHash> UserGachaList = new List<UserGachaHash>();

    //! マスターデータ
    public static MasterData MasterData = new MasterData();

    //! 「戻る」ボタンの遷移先
    public static string backBtnScene = string.Empty;

    //! バナーの0座標はメンテナンス\r\n0以外でバナークリック時開かれる
    public static int BannerValue = -1;

    /// <summary>
    /// The server address is split into a domain part and a folder part; both are public and can be
    /// changed at runtime.
    /// </summary>
    public static string AccessURLDomain = "https://game-server.example/";
    public static string AccessURLFolder = "app/";

    #region チュートリアルのパーツ
    //! SR武器チュートリアル用のパーツ
    public static void SetSRankTutorialSettings()
    {
      // Replaces the main formation with seven level-1 parts whose partsId values are 1005, 2005,
      // 3005, 4005, 5001, 6001 and 7001. It also makes the owned parts list hold exactly those
      // same seven objects.
      var userPartsSettingHash = new UserPartsSettingHash();
      userPartsSettingHash.userId = 1;
      // detail carries the same seven parts as JSON object text, in the same order as partsList,
      // with fixed timestamps.
      userPartsSettingHash.detail = "{\"id\":1,\"userId\":1,\"partsId\":1005,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":2,\"userId\":1,\"partsId\":2005,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":3,\"userId\":1,\"partsId\":3005,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":4,\"userId\":1,\"partsId\":4005,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":5,\"userId\":1,\"partsId\":5001,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":6,\"userId\":1,\"partsId\":6001,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":7,\"userId\":1,\"partsId\":7001,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597}]";

      // Assigned before the parts are added; because it is the same object, the Adds below show up
      // in UserPartsSettingMain too.
      UserPartsSettingMain = userPartsSettingHash;
      // Drops every part the player held in memory; the save file is not touched by this method.
      UserPartsList.Clear();

      UserPartsHash userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 1005;
      userPartsHash.lv = 1;
      // The same instance goes into both lists, so a change made to a part through one list is
      // seen through the other. partsList is used without being created here, so the
      // UserPartsSettingHash constructor must provide it.
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 2005;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 3005;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 4005;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 5001;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 6001;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 7001;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      // Runs after all seven parts are in partsList, so the combat status covers the full set.
      userPartsSettingHash.SetCombatStatus();
    }

    public static void SetTutorialSettings()
    {
      // Same steps as the S-rank variant, with partsId values 1051, 2051, 3051, 4051, 5051, 6051
      // and 7011.
      var userPartsSettingHash = new UserPartsSettingHash();
      userPartsSettingHash.userId = 1;
      userPartsSettingHash.detail = "{\"id\":1,\"userId\":1,\"partsId\":1051,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":2,\"userId\":1,\"partsId\":2051,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":3,\"userId\":1,\"partsId\":3051,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":4,\"userId\":1,\"partsId\":4051,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":5,\"userId\":1,\"partsId\":5051,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":6,\"userId\":1,\"partsId\":6051,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597},"
                                  + "{\"id\":7,\"userId\":1,\"partsId\":7011,\"lv\":1,\"exp\":0,\"skillId\":0,\"createdAt\":1518063597,\"updatedAt\":1518063597}]";

      UserPartsSettingMain = userPartsSettingHash;
      UserPartsList.Clear();

      UserPartsHash userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 1051;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 2051;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 3051;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 4051;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 5051;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 6051;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      userPartsHash = new UserPartsHash();
      userPartsHash.id = 1;
      userPartsHash.userId = 1;
      userPartsHash.partsId = 7011;
      userPartsHash.lv = 1;
      userPartsSettingHash.partsList.Add(userPartsHash);
      UserPartsList.Add(userPartsHash);

      // Again called only after the seventh part has been added.
      userPartsSettingHash.SetCombatStatus();
    }

    #endregion

    /// <summary>
    /// ユーザーセーブデータを書き込み
    /// </summary>
    public static void WriteUserSaveData()
    {
      // The name ends in .xml, but the file holds two length-prefixed binary blocks, not readable
      // XML.
      string fullPath = Application.persistentDataPath + "/" + "UserSaveData.xml";
      XmlSerializer serializer = new XmlSerializer(typeof(UserSaveData));

      string result;
      using (StringWriter sw = new StringWriter())
      {
        // Serializes USD as it stands now, so fields must be updated before this call to persist.
        serializer.Serialize(sw, USD);
        result = sw.ToString();
      }

      string encrypted, iv;
      // The encrypt call produces the IV and returns it alongside the ciphertext. Each write
      // stores the IV it used, so reading needs no other source for it.
      AesCryptography.EncryptAesBase64(result, out encrypted, out iv);

      byte[] ivBytes = System.Text.Encoding.UTF8.GetBytes(iv);
      byte[] encryptedBytes = System.Text.Encoding.UTF8.GetBytes(encrypted);

      // FileMode.Create truncates an existing file, so the old save is replaced in full rather
      // than merged.
      using (FileStream fs = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
      using (BinaryWriter bw = new BinaryWriter(fs))
      {
        // Layout: a 4-byte little-endian int with the IV byte count, the IV bytes, a 4-byte int
        // with the ciphertext byte count, then the ciphertext. For example, a 24-character IV is
        // written as 24 followed by 24 bytes. ReadUserSaveData reads in exactly this order.
        bw.Write(ivBytes.Length);
        bw.Write(ivBytes);
        bw.Write(encryptedBytes.Length);
        bw.Write(encryptedBytes);
      }

      Debug.Log("ユーザデータ書き込み");
    }

    /// <summary>
    /// ユーザーセーブデータを読み込み
    /// </summary>
    public static void ReadUserSaveData()
    {
      string fullPath = Application.persistentDataPath + "/" + "UserSaveData.xml";
      if (File.Exists(fullPath))
      {
        byte[] ivBytes = null;
        byte[] encryptedBytes = null;

        // 読み込みデータ
        using (FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
        using (BinaryReader br = new BinaryReader(fs))
        {
          // A truncated file gives short blocks or an end-of-stream exception, and nothing here
          // catches it.
          int length = br.ReadInt32();
          ivBytes = br.ReadBytes(length);

          length = br.ReadInt32();
          encryptedBytes = br.ReadBytes(length);
        }

        string iv = System.Text.Encoding.UTF8.GetString(ivBytes);
        string encrypted = System.Text.Encoding.UTF8.GetString(encryptedBytes);
        string result;
        // Uses the IV stored in the file; the text decrypts to valid XML only if it came from
        // EncryptAesBase64.
        AesCryptography.DecryptAesBase64(encrypted, iv, out result);

        XmlSerializer serializer = new XmlSerializer(typeof(UserSaveData));
        // DTDs are prohibited and no resolver is set, so a DOCTYPE in the decrypted text makes
        // deserialization throw instead of being processed.
        using (XmlReader reader = XmlReader.Create(new StringReader(result), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
        {
          // Replaces USD with a new object, so references to the old one taken earlier no longer
          // follow it.
          USD = (UserSaveData)serializer.Deserialize(reader);
        }
      }
      else
      {
        // This branch fills the existing USD in place and does not create it. The field has no
        // initializer here, so USD must already hold an instance, and Sub1FormationId and
        // Sub2FormationId must also be non-null.
        USD.User = new UserHash();
        USD.User.id = -1;
        USD.UserPartsSettingAll = new List<UserPartsSettingHash>();
        USD.UserCharaList = new List<UserCharaHash>();
        USD.PrevScene = "Home";
        USD.SelectAreaNo = 1;
        USD.SelectMissionNo = -1;
        USD.NewsReadIDList = new List<long>();
        USD.NewsReadIDList.Clear();
        USD.ReceivedPresentList = new List<UserPresentHash>();
        USD.ReceivedPresentList.Clear();
        USD.AcquiredPartsList = new List<int>();
        USD.AcquiredPartsList.Clear();
        USD.HangarSortHighFlag = true;
        USD.HangarSortType = GeneralDefine.SORT_TYPE.RANK;
        USD.HangarFilterType = GeneralDefine.FILTER_TYPE.ALL;
        USD.FormationSortHighFlag = true;
        USD.FormationSortType = GeneralDefine.SORT_TYPE.RANK;
        USD.Sub1FormationId.userId = 0;
        USD.Sub1FormationId.coreId = 0;
        USD.Sub2FormationId.userId = 0;
        USD.Sub2FormationId.coreId = 0;
        USD.LastTime = string.Empty;
        USD.LoginBonusCheck = false;
        USD.DataVer = string.Empty;
        USD.friendCode = string.Empty;
        // Depends on ServerTime and StartupTime. Before they are set, both are 0 and this stores
        // only the seconds since startup; for example, 12 after 12.7 seconds.
        USD.DailyMissionLastModifiedTime = SaveDataManager.GetNowTime();
        USD.DailyMissionBattleClearCount = 0;
        USD.ClearedDailyMissionIds = new List<long>();
        USD.ClearedDailyMissionIds.Clear();
      }

      Debug.Log("ユーザデータ読み込み");
    }

    /// <summary>
    /// ユーザーセーブデータを削除
    /// </summary>
    public static void DeleteUserSaveData()
    {
      // Any exception from the check or the delete is logged and swallowed, so callers cannot tell
      // whether the file is gone. The log line below runs either way.
      try
      {
        string fullPath = Application.persistentDataPath + "/" + "UserSaveData.xml";
        if (File.Exists(fullPath))
        {
          File.Delete(fullPath);
        }
      }
      catch (System.Exception e)
      {
        Debug.LogError(e);
      }

      Debug.Log("ユーザデータ削除");
    }

    /// <summary>
    /// ユーザーセーブデータを削除(引継ぎしなかった場合)
    /// </summary>
    public static void DeleteUserSaveDataContinue()
    {
      // Resets the in-memory USD in place. Unlike the defaults in ReadUserSaveData, it keeps User,
      // DataVer and the daily mission fields. Every list cleared here must already be non-null, or
      // Clear throws.
      USD.UserPartsSettingAll.Clear();
      USD.UserCharaList.Clear();
      USD.PrevScene = "Home";
      USD.SelectAreaNo = 1;
      USD.SelectMissionNo = -1;
      USD.NewsReadIDList.Clear();
      USD.ReceivedPresentList.Clear();
      USD.AcquiredPartsList.Clear();
      USD.HangarSortHighFlag = true;
      USD.HangarSortType = GeneralDefine.SORT_TYPE.RANK;
      USD.HangarFilterType = GeneralDefine.FILTER_TYPE.ALL;
      USD.FormationSortHighFlag = true;
      USD.FormationSortType = GeneralDefine.SORT_TYPE.RANK;
      USD.Sub1FormationId.userId = 0;
      USD.Sub1FormationId.coreId = 0;
      USD.Sub2FormationId.userId = 0;
      USD.Sub2FormationId.coreId = 0;
      USD.LastTime = string.Empty;
      USD.LoginBonusCheck = false;
      USD.friendCode = string.Empty;

      // Saves the reset at once, overwriting the file with the cleared data.
      WriteUserSaveData();

      //添字分で消しておく
      PlayerPrefs.DeleteKey("TutorialProgress");
    }

    /// <summary>
    /// マスターデータを書き込み
    /// </summary>
    public static void WriteMasterData()
    {
      // Same format as the user save (XML, encrypted, then two length-prefixed blocks), read back
      // by LoadMasterData.
      string fullPath = Application.persistentDataPath + "/" + "MasterData.xml";
      XmlSerializer serializer = new XmlSerializer(typeof(MasterData));

      string result;
      using (StringWriter sw = new StringWriter())
      {
        // Serializes whatever MasterData holds at this moment.
        serializer.Serialize(sw, SaveDataManager.MasterData);
        result = sw.ToString();
      }

      string encrypted, iv;
      AesCryptography.EncryptAesBase64(result, out encrypted, out iv);

      byte[] ivBytes = System.Text.Encoding.UTF8.GetBytes(iv);
      byte[] encryptedBytes = System.Text.Encoding.UTF8.GetBytes(encrypted);

      using (FileStream fs = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
      using (BinaryWriter bw = new BinaryWriter(fs))
      {
        bw.Write(ivBytes.Length);
        bw.Write(ivBytes);
        bw.Write(encryptedBytes.Length);
        bw.Write(encryptedBytes);
      }
    }



    /// <summary>
    /// マスターデータを読込み
    /// </summary>
    public static void LoadMasterData()
    {
      // Mirrors the format and read order of ReadUserSaveData.
      string fullPath = Application.persistentDataPath + "/" + "MasterData.xml";
      if (File.Exists(fullPath))
      {
        byte[] ivBytes = null;
        byte[] encryptedBytes = null;

        // データ読み込み
        using (FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
        using (BinaryReader br = new BinaryReader(fs))
        {
          int length = br.ReadInt32();
          ivBytes = br.ReadBytes(length); //16

          length = br.ReadInt32();
          encryptedBytes = br.ReadBytes(length);
        }

        string iv = System.Text.Encoding.UTF8.GetString(ivBytes);
        string encrypted = System.Text.Encoding.UTF8.GetString(encryptedBytes);
        string result;
        AesCryptography.DecryptAesBase64(encrypted, iv, out result);

        XmlSerializer serializer = new XmlSerializer(typeof(MasterData));
        using (XmlReader reader = XmlReader.Create(new StringReader(result), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
        {
          // Assigns a new MasterData object, so anything that kept a reference to the previous one
          // or its lists keeps the old data.
          SaveDataManager.MasterData = (MasterData)serializer.Deserialize(reader);
        }
      }
      else
      {
        // With no file, this empties the current object through Init instead of creating a new
        // one, leaving every list non-null and empty.
        SaveDataManager.MasterData.Init();
      }
    }

    /// <summary>
    /// マスターデータを削除
    /// </summary>
    public static void RemoveMasterData()
    {
      // Errors are logged and not rethrown, as in DeleteUserSaveData.
      try
      {
        string fullPath = Application.persistentDataPath + "/" + "MasterData.xml";
        if (File.Exists(fullPath))
        {
          File.Delete(fullPath);
        }
      }
      catch (System.Exception e)
      {
        Debug.LogError(e);
      }
      Debug.Log("マスターデータ削除");
    }

    /// <summary>
    /// 度のシーンからでもだせるはずのサーバ時間返す
    /// </summary>
    /// <returns></returns>
    public static int GetNowTime()
    {
      // The float seconds are truncated before the subtraction. Example: ServerTime 1000000 was
      // recorded when StartupTime was 30; now realtimeSinceStartup is 95.8, so 95 - 30 = 65 and
      // the result is 1000065.
      int elapsedSeconds = (int)Time.realtimeSinceStartup - StartupTime;
      return SaveDataManager.ServerTime + elapsedSeconds;
    }
  }
}
