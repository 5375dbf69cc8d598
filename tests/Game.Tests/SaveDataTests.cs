/*
 * Checks SaveDataManager's file round trips under DataPath. The user save is written so that a
 * stored secret key does not show up as UTF-8 text, yet it reads back intact; master data survives
 * a write and a load; and missing files give first-run defaults while a damaged one throws.
 */
using Common;
using Xunit;

public class SaveDataTests : World
{
	[Fact]
	public void UserSaveIsEncryptedUnderPersistentDataPathAndReadBack()
	{
		SaveDataManager.USD = new UserSaveData();
		// With no file yet this gives the first-run defaults, which the next lines set over.
		SaveDataManager.ReadUserSaveData();
		SaveDataManager.USD.User.secretKey = "pilot-secret";
		SaveDataManager.USD.friendCode = "F12345";
		SaveDataManager.USD.SelectAreaNo = 3;
		SaveDataManager.WriteUserSaveData();

		byte[] stored = File.ReadAllBytes(Path.Combine(DataPath, "UserSaveData.xml"));
		// Only the absence of the plain key in the bytes is checked, not any particular cipher.
		Assert.DoesNotContain("pilot-secret", System.Text.Encoding.UTF8.GetString(stored));

		SaveDataManager.USD = new UserSaveData();
		SaveDataManager.ReadUserSaveData();
		Assert.Equal("pilot-secret", SaveDataManager.USD.User.secretKey);
		Assert.Equal("F12345", SaveDataManager.USD.friendCode);
		Assert.Equal(3, SaveDataManager.USD.SelectAreaNo);
	}

	[Fact]
	public void MasterDataIsStoredAndLoadedTheSameWay()
	{
		SaveDataManager.MasterData = new MasterData();
		SaveDataManager.MasterData.Init();
		SaveDataManager.MasterData.MasterPartsList.Add(new MasterPartsHash { id = 1005, name = "Core", type = 1 });
		SaveDataManager.WriteMasterData();

		SaveDataManager.MasterData = new MasterData();
		SaveDataManager.LoadMasterData();
		Assert.Equal("Core", Assert.Single(SaveDataManager.MasterData.MasterPartsList).name);
	}

	[Fact]
	public void MissingFilesGiveFirstRunDefaultsAndADamagedSaveIsLeftToTheCaller()
	{
		SaveDataManager.USD = new UserSaveData();
		SaveDataManager.ReadUserSaveData();
		Assert.Equal(-1, SaveDataManager.USD.User.id);
		Assert.Equal("Home", SaveDataManager.USD.PrevScene);

		SaveDataManager.MasterData = new MasterData();
		SaveDataManager.LoadMasterData();
		Assert.Empty(SaveDataManager.MasterData.MasterPartsList);

		// Three arbitrary bytes make a damaged file; reading must throw rather than fall back to
		// defaults.
		File.WriteAllBytes(Path.Combine(DataPath, "UserSaveData.xml"), new byte[] { 1, 2, 3 });
		Assert.ThrowsAny<Exception>(() => SaveDataManager.ReadUserSaveData());
	}
}
